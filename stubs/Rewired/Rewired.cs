// Stand-in for Rewired: players 0 and 1 and the system player, each reading a default keyboard map from the engine stand-in's Input.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired {
    public enum Pole {
        Positive = 0,
        Negative = 1
    }

    public sealed class ActionElementMap {
        internal ActionElementMap(Pole axisContribution, string elementIdentifierName) {
            this.axisContribution = axisContribution;
            this.elementIdentifierName = elementIdentifierName;
        }

        public Pole axisContribution { get; }

        /// <summary>The KeyCode name of the bound key, e.g. "LeftArrow".</summary>
        public string elementIdentifierName { get; }
    }

    /// <summary>The scene's Rewired Input Manager object carries it; it has no members.</summary>
    public class InputManager : MonoBehaviour {
    }

    public static class ReInput {
        static PlayerHelper s_players;

        public static PlayerHelper players {
            get { return s_players ?? (s_players = new PlayerHelper()); }
        }

        public sealed class PlayerHelper {
            readonly Player[] m_players = { new Player(Player.PlayerOneMap), new Player(Player.PlayerTwoMap) };

            internal PlayerHelper() {
                SystemPlayer = new Player(Player.SystemMap);
            }

            /// <summary>Players 0 and 1; null for any other id.</summary>
            public Player GetPlayer(int playerId) {
                return playerId >= 0 && playerId < m_players.Length ? m_players[playerId] : null;
            }

            public Player SystemPlayer { get; }
        }
    }

    /// <summary>
    /// Each action has a positive key and, for an axis, a negative key (the maps below, as the README gives them).
    /// The "button" queries read the positive key, the "negative" ones the negative key; an axis is +1, -1 or 0.
    /// </summary>
    public class Player {
        internal static readonly Dictionary<int, KeyCode[]> PlayerOneMap = new Dictionary<int, KeyCode[]> {
            { 0, new[] { KeyCode.RightArrow, KeyCode.LeftArrow } }, { 1, new[] { KeyCode.UpArrow, KeyCode.DownArrow } },
            { 2, new[] { KeyCode.Return } }, { 3, new[] { KeyCode.Backspace } }, { 4, new[] { KeyCode.Return } },
            { 5, new[] { KeyCode.RightArrow, KeyCode.LeftArrow } }, { 6, new[] { KeyCode.UpArrow, KeyCode.DownArrow } },
            { 7, new[] { KeyCode.X } }, { 8, new[] { KeyCode.Z } }, { 9, new[] { KeyCode.C } }
        };
        internal static readonly Dictionary<int, KeyCode[]> PlayerTwoMap = new Dictionary<int, KeyCode[]> {
            { 0, new[] { KeyCode.D, KeyCode.A } }, { 1, new[] { KeyCode.W, KeyCode.S } },
            { 2, new[] { KeyCode.Space } }, { 3, new[] { KeyCode.LeftShift } }, { 4, new[] { KeyCode.Space } },
            { 5, new[] { KeyCode.D, KeyCode.A } }, { 6, new[] { KeyCode.W, KeyCode.S } },
            { 7, new[] { KeyCode.E } }, { 8, new[] { KeyCode.Q } }, { 9, new[] { KeyCode.R } }
        };
        internal static readonly Dictionary<int, KeyCode[]> SystemMap = new Dictionary<int, KeyCode[]> {
            { 0, new[] { KeyCode.RightArrow, KeyCode.LeftArrow } }, { 1, new[] { KeyCode.UpArrow, KeyCode.DownArrow } },
            { 2, new[] { KeyCode.Return } }, { 10, new[] { KeyCode.Escape } }, { 12, new[] { KeyCode.Escape } }
        };

        internal readonly Dictionary<int, KeyCode[]> m_map;

        internal Player(Dictionary<int, KeyCode[]> map) {
            m_map = map;
            controllers = new ControllerHelper(this);
        }

        internal KeyCode Key(int actionId, Pole pole) {
            KeyCode[] keys;
            return m_map.TryGetValue(actionId, out keys) && (int)pole < keys.Length ? keys[(int)pole] : KeyCode.None;
        }

        public bool GetButton(int actionId) { return Input.GetKey(Key(actionId, Pole.Positive)); }
        public bool GetNegativeButton(int actionId) { return Input.GetKey(Key(actionId, Pole.Negative)); }
        public bool GetButtonDown(int actionId) { return Input.GetKeyDown(Key(actionId, Pole.Positive)); }
        public bool GetNegativeButtonDown(int actionId) { return Input.GetKeyDown(Key(actionId, Pole.Negative)); }
        public bool GetButtonUp(int actionId) { return Input.GetKeyUp(Key(actionId, Pole.Positive)); }

        public float GetAxis(int actionId) {
            return (GetButton(actionId) ? 1f : 0f) - (GetNegativeButton(actionId) ? 1f : 0f);
        }

        /// <summary>
        /// This stub returns exactly what GetAxis returns. In Rewired, GetAxis can include the
        /// digital-axis smoothing of the Input Behavior, and GetAxisRaw leaves that out.
        /// </summary>
        public float GetAxisRaw(int actionId) {
            return GetAxis(actionId);
        }

        public bool GetAnyButton() {
            foreach (var keys in m_map.Values) {
                foreach (var key in keys) if (Input.GetKey(key)) return true;
            }
            return false;
        }

        public bool GetAnyButtonDown() {
            foreach (var keys in m_map.Values) {
                foreach (var key in keys) if (Input.GetKeyDown(key)) return true;
            }
            return false;
        }

        public ControllerHelper controllers { get; }

        public sealed class ControllerHelper {
            internal ControllerHelper(Player player) {
                maps = new MapHelper(player);
            }

            public MapHelper maps { get; }

            public sealed class MapHelper {
                readonly Player m_player;

                internal MapHelper(Player player) {
                    m_player = player;
                }

                /// <summary>The positive key, then the negative key of an axis.</summary>
                public IEnumerable<ActionElementMap> ButtonMapsWithAction(int actionId, bool skipDisabledMaps) {
                    // This stub ignores skipDisabledMaps and builds the maps from the fixed key
                    // table. Rewired reads the player's loaded controller maps and, when the flag
                    // is true, leaves out the disabled ones.
                    var maps = new List<ActionElementMap>();
                    foreach (var pole in new[] { Pole.Positive, Pole.Negative }) {
                        var key = m_player.Key(actionId, pole);
                        if (key != KeyCode.None) maps.Add(new ActionElementMap(pole, key.ToString()));
                    }
                    return maps;
                }
            }
        }
    }
}
