// Stand-in for Steamworks.NET: Steam ids, callbacks raised by the host (UnityHost.Host.RaiseSteamOverlay), the friend list from STEAM_FRIENDS_FILE and game invites answered as that file says.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Steamworks {
    public struct AccountID_t {
        public uint m_AccountID;

        public AccountID_t(uint value) {
            m_AccountID = value;
        }
    }

    public struct CSteamID {
        public ulong m_SteamID;

        public CSteamID(ulong id) {
            m_SteamID = id;
        }

        /// <summary>The low 32 bits of the id.</summary>
        public AccountID_t GetAccountID() {
            return new AccountID_t((uint)(m_SteamID & 0xFFFFFFFFul));
        }
    }

    public struct GameOverlayActivated_t {
        public byte m_bActive;
    }

    /// <summary>A user wants a P2P session with us: here, an invited friend who accepted and joins.</summary>
    public struct P2PSessionRequest_t {
        public CSteamID m_steamIDRemote;
    }

    /// <summary>A P2P session with the user failed: here, an invited friend who declined.</summary>
    public struct P2PSessionConnectFail_t {
        public CSteamID m_steamIDRemote;
    }

    /// <summary>
    /// Callbacks the stand-in queues (invite answers) are raised by RunCallbacks, as Steam's are, from the frame
    /// after the one that queued them: an answer comes over the network, never in the frame that asked.
    /// </summary>
    public static class SteamAPI {
        static readonly List<KeyValuePair<int, Action>> s_queued = new List<KeyValuePair<int, Action>>();

        public static void RunCallbacks() {
            var due = s_queued.FindAll(q => q.Key < UnityHost.Engine.FrameCount);
            s_queued.RemoveAll(q => q.Key < UnityHost.Engine.FrameCount);
            foreach (var raise in due) raise.Value();
        }

        internal static void Queue(Action raise) {
            s_queued.Add(new KeyValuePair<int, Action>(UnityHost.Engine.FrameCount, raise));
        }
    }

    /// <summary>
    /// Registered handlers run when the stand-in raises T; the overlay never opens by itself. A new registration
    /// of the same handler replaces the old one, and handlers of destroyed Unity objects are dropped.
    /// </summary>
    public sealed class Callback<T> {
        public delegate void DispatchDelegate(T param);

        static readonly List<Callback<T>> s_registered = new List<Callback<T>>();
        readonly DispatchDelegate m_func;

        Callback(DispatchDelegate func) {
            m_func = func;
        }

        public static Callback<T> Create(DispatchDelegate func) {
            s_registered.RemoveAll(c => c.m_func.Equals(func));
            var callback = new Callback<T>(func);
            s_registered.Add(callback);
            return callback;
        }

        internal static void Dispatch(T param) {
            s_registered.RemoveAll(c => c.m_func.Target is UnityEngine.Object o && o == null);
            foreach (var c in s_registered.ToArray()) c.m_func(param);
        }
    }

    public enum EFriendFlags {
        k_EFriendFlagNone = 0x00,
        k_EFriendFlagImmediate = 0x04,
        k_EFriendFlagAll = 0xFFFF
    }

    /// <summary>
    /// Friends come from the JSON file named by STEAM_FRIENDS_FILE: [{"name": "Alice", "id": 76561197960287931,
    /// "accepts": true}, ...]; without the file the list is empty. Every friend counts as immediate. An invited
    /// friend answers as "accepts" says.
    /// </summary>
    public static class SteamFriends {
        static string s_file;
        static List<Friend> s_friends = new List<Friend>();

        public static int GetFriendCount(EFriendFlags iFriendFlags) {
            return Friends().Count;
        }

        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags) {
            var friends = Friends();
            return iFriend >= 0 && iFriend < friends.Count ? friends[iFriend].Id : new CSteamID(0);
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend) {
            var friend = Find(steamIDFriend);
            return friend == null ? "[unknown]" : friend.Name;
        }

        /// <summary>
        /// Invites the friend; the answer is queued for SteamAPI.RunCallbacks: P2PSessionRequest_t when the friend
        /// accepts (the "accepts" entry), else P2PSessionConnectFail_t.
        /// False for someone not in the list.
        /// </summary>
        public static bool InviteUserToGame(CSteamID steamIDFriend, string pchConnectString) {
            if (Find(steamIDFriend) == null) return false;
            if (Accepts(steamIDFriend)) {
                SteamAPI.Queue(() => Callback<P2PSessionRequest_t>.Dispatch(new P2PSessionRequest_t { m_steamIDRemote = steamIDFriend }));
            } else {
                SteamAPI.Queue(() => Callback<P2PSessionConnectFail_t>.Dispatch(new P2PSessionConnectFail_t { m_steamIDRemote = steamIDFriend }));
            }
            return true;
        }

        /// <summary>Whether the friend accepts an invite (the "accepts" entry).</summary>
        internal static bool Accepts(CSteamID steamIDFriend) {
            var friend = Find(steamIDFriend);
            return friend != null && friend.Accepts;
        }

        static Friend Find(CSteamID id) {
            return Friends().Find(f => f.Id.m_SteamID == id.m_SteamID);
        }

        /// <summary>Read again whenever the setting names another file.</summary>
        static List<Friend> Friends() {
            var file = Environment.GetEnvironmentVariable("STEAM_FRIENDS_FILE");
            if (file == s_file) return s_friends;
            s_file = file;
            s_friends = new List<Friend>();
            if (!string.IsNullOrEmpty(file) && File.Exists(file)) {
                foreach (var entry in JArray.Parse(File.ReadAllText(file))) {
                    s_friends.Add(new Friend {
                        Name = (string)entry["name"] ?? "",
                        Id = new CSteamID((ulong?)entry["id"] ?? 0),
                        Accepts = (bool?)entry["accepts"] ?? false
                    });
                }
            }
            return s_friends;
        }

        sealed class Friend {
            public string Name;
            public CSteamID Id;
            public bool Accepts;
        }
    }
}
