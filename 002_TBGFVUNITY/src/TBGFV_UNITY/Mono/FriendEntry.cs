/*
 * Holds a friend's display name and Steam ID, both set once in the constructor and only read back
 * through the two getters.
 */
using Steamworks;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// One friend in the private-match invite list.
    /// </summary>
    public class FriendEntry
    {
        private string mName;
        private CSteamID mSteamID;

        public FriendEntry(string name, CSteamID steamID)
        {
            mName = name;
            mSteamID = steamID;
        }

        public string GetName()
        {
            return mName;
        }

        public CSteamID GetSteamIDFriend()
        {
            return mSteamID;
        }
    }
}
