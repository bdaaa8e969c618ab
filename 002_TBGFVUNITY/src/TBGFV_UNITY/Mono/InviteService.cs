using Steamworks;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// Private-match invites: records the friend who was challenged and invites them through Steam.
    /// </summary>
    public class InviteService
    {
        private static InviteService _instance;

        private FriendEntry mChallengedFriend;

        public static InviteService Instance()
        {
            if (_instance == null)
            {
                _instance = new InviteService();
            }
            return _instance;
        }

        /// <summary>
        /// The friend's answer comes back as a Steam callback: P2PSessionRequest_t when they accept and
        /// join, P2PSessionConnectFail_t when they decline.
        /// </summary>
        public void SetChallengedFriend(FriendEntry friend)
        {
            mChallengedFriend = friend;
            SteamFriends.InviteUserToGame(friend.GetSteamIDFriend(), "privatematch");
        }
    }
}
