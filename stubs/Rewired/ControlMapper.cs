// Stand-in for Rewired's Control Mapper: shows the key map as texts and runs its Back action.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Rewired.UI.ControlMapper {
    /// <summary>
    /// The first time it is enabled it adds a child "Action N" with a Text per player action, e.g.
    /// "Turn Right: P1 X | P2 E" (an axis shows "negative/positive" keys). While active, the system player's
    /// action 10 or player 0's action 3 runs the Back action.
    /// </summary>
    public class ControlMapper : MonoBehaviour {
        static readonly string[] s_actionNames = {
            "UI Horizontal", "UI Vertical", "UI Submit", "Back", "Start", "Shift", "Drop", "Turn Right", "Turn Left", "Magic"
        };
        Action m_back;
        bool m_built;

        public Rewired.InputManager rewiredInputManager { get; set; }

        public void SetBackButtonAction(Action action) {
            m_back = action;
        }

        void OnEnable() {
            if (m_built) return;
            m_built = true;
            for (int id = 0; id < s_actionNames.Length; id++) {
                var row = new GameObject("Action " + id);
                row.transform.SetParent(transform, false);
                row.AddComponent<Text>().text = s_actionNames[id] + ": P1 " + Keys(ReInput.players.GetPlayer(0), id)
                    + " | P2 " + Keys(ReInput.players.GetPlayer(1), id);
            }
        }

        void Update() {
            if (ReInput.players.SystemPlayer.GetButtonDown(10) || ReInput.players.GetPlayer(0).GetButtonDown(3)) {
                if (m_back != null) m_back();
            }
        }

        static string Keys(Player player, int actionId) {
            var negative = player.Key(actionId, Pole.Negative);
            var positive = player.Key(actionId, Pole.Positive).ToString();
            return negative == KeyCode.None ? positive : negative + "/" + positive;
        }
    }
}
