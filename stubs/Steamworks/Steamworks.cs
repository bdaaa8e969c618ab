// Stand-in for Steamworks.NET: Steam ids, callbacks raised by the host (UnityHost.Host.RaiseSteamOverlay) and the friend list from STEAM_FRIENDS_FILE.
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
    /// "accepts": true}, ...]; without the file the list is empty. Every friend counts as immediate.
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
