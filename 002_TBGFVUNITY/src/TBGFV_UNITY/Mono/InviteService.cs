namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// Private-match invites: records the friend who was challenged.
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

        public void SetChallengedFriend(FriendEntry friend)
        {
            mChallengedFriend = friend;
        }
    }
}
