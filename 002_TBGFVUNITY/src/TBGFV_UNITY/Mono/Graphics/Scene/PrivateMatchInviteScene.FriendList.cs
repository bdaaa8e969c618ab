/*
 * Builds the private-match invite list. The "PrivateMatchInviteUI" clone goes under the main
 * canvas, and its "Friends" child gets one "FriendProfileUI" row per immediate Steam friend. Each
 * row's button passes that friend to OnProceed, and the first row takes the UI selection.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class PrivateMatchInviteScene
    {
        /// <summary>
        /// Clones "PrivateMatchInviteUI" under the main canvas and lists the Steam friends in its
        /// "Friends" object, one "FriendProfileUI" row each; choosing a row challenges that friend.
        /// </summary>
        public override void Load()
        {
            LoadingManager lm = GameSceneManager.Loading;
            _canvastry = lm.ClonePrefab(null, "PrivateMatchInviteUI");
            _canvastry.transform.SetParent(GameSceneManager.MainCanvas.transform, false);
            _custominivtes = _canvastry.transform.Find("Friends").gameObject;

            // The same immediate flag must go to GetFriendByIndex, or the indices would not match
            // the count.
            int count = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
            for (int i = 0; i < count; i++)
            {
                CSteamID id = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
                FriendEntry friend = new FriendEntry(SteamFriends.GetFriendPersonaName(id), id);

                GameObject row = lm.ClonePrefab(null, "FriendProfileUI");
                row.transform.SetParent(_custominivtes.transform, false);
                row.transform.Find("Name").GetComponent<Text>().text = friend.GetName();
                // friend is declared inside the loop, so each listener keeps its own entry. With
                // zero friends, no row exists and nothing is selected.
                row.GetComponent<BButton>().onClick.AddListener(() => OnProceed(friend));
                if (i == 0)
                {
                    EventSystem.current.SetSelectedGameObject(row);
                }
            }
        }
    }
}
