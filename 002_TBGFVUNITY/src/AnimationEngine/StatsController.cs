/*
 * Keeps leaderboard data and moves between the global and personal leaderboard screens as a lazily
 * created singleton. RefreshLeaderboards asks the web request handler for the global board, at
 * most once per RefreshInterval. The response lambda checks the payload before storing it through
 * the setter callback, which also stamps the update time. screenIndex picks the scene to show, and
 * NextScreen and PreviousScreen step it with wrap-around. SetSceneManager must be called before
 * any screen or menu is loaded.
 */
using TBGFV;
using TBGFV.DataModel;
using TBGFV_UNITY.DataModel;
using TBGFV_UNITY.Mono;
using TBGFV_UNITY.Mono.Graphics.Scene;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using WelteLor.Serialization;
using TBGFV_UNITY.Mono.Serialized.DataModel;

namespace AnimationEngine
{
    public partial class StatsController
    {
		//QuickUpdate-Status
		private static readonly TimeSpan RefreshInterval = TimeSpan.FromSeconds(30);

        //------------PRIVATE STATIC FIELDS------------------
        const int ScreenCount = 2;
        private static StatsController instance;
        /// <summary>
        /// Static, and set each time the constructor runs. Until the first instance exists,
        /// GetStartTime returns the default DateTime.
        /// </summary>
        private static System.DateTime startTime;
        //------------PRIVATE FIELDS-------------------------
        private SceneManager sceneManager;
        private List<GameScene> scenes;
        private DateTime personalUpdated;
        //QuickUpdate
        private DateTime globalUpdated;
        private static string userName = "Tedd";
        private static string pendingName = string.Empty;
        /// <summary>
        /// 0 shows the global leaderboard scene and 1 the personal one.
        /// </summary>
        private int screenIndex;
        public LeaderboardResponse GlobalBoard;
        public LeaderboardResponse PersonalBoard;

        //------------PRIVATE DELEGATES----------------------
        //QuickUpdate
        private delegate void LeaderboardCallback(LeaderboardResponse response);

        //-----------------PUBLIC STATIC METHODS-------------
        public static DateTime GetStartTime()
        {
            return startTime;
        }

        public static string GetPendingName()
        {
            return pendingName;
        }

        public static string GetUserName()
        {
            return userName;
        }

        public static void SetUserName(string name)
        {
            userName = name;
        }

        //-------------------CONSTRUCTER METHODS-----------------
        public StatsController()
        {
            //---------------STATE MANAGEMENT-------------------
            if (instance != null)
            {
                throw new Exception("Error: Instatiation failed.");
            }

            //--------------------------
            scenes = new List<GameScene>();
            startTime = System.DateTime.Now;
            screenIndex = 0;
        }

        //------------------PUBLIC METHODS-----------------
        public static StatsController GetInstance()
        {
            if (instance == null)
            {
                instance = new StatsController();
            }

            return instance;
        }

        public void SetSceneManager(SceneManager manager)
        {
            sceneManager = manager;
        }

        //------------------PRIVATE METHODS----------------
        //Quick Refresh
        private void SetGlobalBoard(LeaderboardResponse response)
        {
            GlobalBoard = response;
            // The time is stamped only when a validated response arrives. A failed or rejected
            // request leaves globalUpdated unchanged, so the next refresh call tries again.
            globalUpdated = DateTime.Now;
        }

        private void SetPersonalBoard(LeaderboardResponse response)
        {
            PersonalBoard = response;
            personalUpdated = DateTime.Now;
        }

        /// <summary>
        /// globalUpdated starts at DateTime.MinValue, so the first call always sends a request.
        /// Example: with an update at t = 0 s, a call at 29 s is skipped and a call at 30 s sends a
        /// request.
        /// </summary>
        public void RefreshLeaderboards()
        {
            //Refresh Leaderboard
            if (DateTime.Now.Subtract(globalUpdated) >= RefreshInterval)
            {
                RequestLeaderboard("http://leaderboards.example:8082/leaderboards", SetGlobalBoard);
            }
        }

        private void RequestLeaderboard(string url, LeaderboardCallback callback, Dictionary<string, string> headerFields = null)
        {
            // The callback runs when the request completes. Only a payload that passes every check
            // reaches the caller's callback.
            var onResponse = new Action<WWW>( www =>
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    // On a transport error, the warning is logged and the callback is not called,
                    // so the stored board keeps its previous value.
                    Debug.LogWarning(www.error);
                    return;
                }

                // Convert from a byte array
                string response = Encoding.UTF8.GetString(www.bytes);

                var leaderboard = JsonIO.Deserialize<LeaderboardResponse>(response);

                // A null result, a null List or a missing LastUpdated are all dropped silently.
                if (leaderboard == null
                    || leaderboard.List == null
                    || !leaderboard.LastUpdated.HasValue)
                {
                    return;
                }

                callback(leaderboard);
             }
            );

            // A caller that passes no headers gets a fresh dictionary, so the Authorization entry
            // below always has somewhere to go.
            if (headerFields == null)
            {
                headerFields = new Dictionary<string, string>();
            }

            // The key is set by assignment, so it replaces any Authorization header the caller
            // passed. The value uses the HTTP Basic scheme, which is Base64 of ASCII bytes.
            headerFields["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("USERNAME:PASSWORD"));
            WebRequestHandler.GetInstance().SendRequest(url, headerFields, onResponse);
        }

        public void ShowCurrentScreen()
        {
            switch (screenIndex)
            {
                case 0:
                    LoadingScene.LoadScene(sceneManager, true, GameScene.GetScene<LeaderboardScene>());
                    break;
                case 1:
                    LoadingScene.LoadScene(sceneManager, true, GameScene.GetScene<LeaderBoardPersonalScene>());
                    break;
                // Any index other than 0 or 1 logs an error and loads no scene.
                default:
                    Debug.LogError("Invalid screen index for StatsController");
                    return;
            }
            
        }
        public void NextScreen()
        {
            // With ScreenCount 2, index 1 becomes (1 + 1) % 2 = 0, so stepping forward from the
            // personal screen returns to the global one.
            screenIndex = (screenIndex + 1) % ScreenCount;
            ShowCurrentScreen();
        }
        public void PreviousScreen()
        {
            screenIndex--;
            if(screenIndex < 0)
            {
                // Stepping back from 0 gives -1, which wraps to 1, the last of the two screens.
                screenIndex = 1;
            }
            ShowCurrentScreen();
            
        }

        public void OpenMainMenu()
        {
            // The index is reset so that the stats screens open on the global leaderboard next
            // time.
            screenIndex = 0;
            sceneManager.HintOverlay.SetVisible(false);          
            LoadingScene.LoadScene(sceneManager, true, GameScene.GetScene<MainMenuScene>());
        }
    }
}
