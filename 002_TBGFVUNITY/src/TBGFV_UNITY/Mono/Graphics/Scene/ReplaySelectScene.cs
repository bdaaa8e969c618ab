/*
 * Lists saved replays from a folder given through SetFolder and plays the one the player chooses.
 * SelectReplay joins the folder and the replay name into a path and passes it to GameSession.
 * ReturnToMenu plays the confirm sound, sets the menu background and loads the main menu.
 * CompareReplays checks the recorded per-player state lists of two replays entry by entry and
 * writes each difference into a builder. Unload destroys the scroll window.
 */
using System;
using System.Linq;
using System.Text;
using AnimationEngine;
using Audio;
using TBGFV;
using TBGFV.DataModel;
using TBGFV_UNITY.Graphics.Sprites.Lib;
using TBGFV_UNITY.Mono.Graphics.Scene.MainMenu;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;
using TBGFV.RandomUtilities;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class ReplaySelectScene : GameScene
    {
        #region Fields

        private ScrollWindowController window;

        private string rootPath;

        #endregion

        #region Constructors

        public ReplaySelectScene()
        {
        }

        /// <summary>
        /// Returns this so the folder can be set in the same expression that fetches the scene.
        /// </summary>
        public ReplaySelectScene SetFolder(string rootPath)
        {
            this.rootPath = rootPath;

            return this;
        }

        #endregion

        #region Methods

        public override void Unload()
        {
            Destroy(window.gameObject);
        }

        public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.MyUpdate(otherScreenHasFocus,coveredByOtherScreen);
        }

        private void ReturnToMenu()
        {
            SoundManager.Instance.PlaySound(Sounds.confirm.ToString());
            BackgroundScene background = GameScene.GetScene<BackgroundScene>();
            // The menu background is set before the load, so the main menu opens on it.
            background.SetSpriteBackground(GameSession.GetInstance().MenuBackground(), 1920, 1920);
            LoadingScene.LoadScene(GameSceneManager, false, background, GameScene.GetScene<MainMenuScene>());
        }

        private void SelectReplay(string folderPath, string replayName)
        {
            // The path is folder, slash, name; for example, "replays" and "match1" give
            // "replays/match1".
            GameSession.GetInstance().PlayReplay(folderPath + "/" + replayName);
        }

        /// <summary>
        /// Returns 1 if it finds any difference in list length, any null entry or any HP mismatch,
        /// and 0 if it finds none. Each problem adds one line to the builder. HP is the only field
        /// compared.
        /// </summary>
        private static int CompareReplays( Replay me, Replay other, StringBuilder builder )
        {
            int val = 0;

            {
                int len1 = me._playerStates1.Count;
                int len2 = other._playerStates1.Count;

                // Only entries both lists share are compared. For example, with 100 and 98
                // entries, indices 0–97 are checked, and the extra two show up only in the length
                // line.
                int len = Math.Min(len1, len2);

                if( len1 != len2 )
                {
                    builder.AppendLine("PLAYER 1 STATES LENGTH NOT EQUAL: " + len1 + " vs " + len2 );
                    val = 1;
                }

                for( int i = 0; i < len; i++ )
                {
                    bool meState = true;
                    bool otherState = true;

                    // A null entry on either side is reported, and that index is skipped because
                    // its HP can't be read.
                    if( me._playerStates1[i] == null )
                    {
                        builder.AppendLine(i + " for Replay1 Player 1 is Null!");
                        val = 1;
                        meState = false;
                    }

                    if( other._playerStates1[i] == null )
                    {
                        builder.AppendLine(i + " for Replay2 Player 1 is Null!");
                        val = 1;
                        otherState = false;
                    }

                    if( !meState || !otherState )
                    {
                        continue;
                    }

                    // HP is the only value compared for each entry.
                    int HP1 = me._playerStates1[i].Hp;
                    int HP2 = other._playerStates1[i].Hp;

                    if( HP1 != HP2 )
                    {
                        builder.AppendLine("Player1 Error-" + i + " : " + HP1 + " vs " + HP2);
                        val = 1;
                    }
                }
            }

            {
                // The same checks run for player two's list.
                int len1 = me._playerStates2.Count;
                int len2 = other._playerStates2.Count;

                int len = Math.Min(len1, len2);

                if( len1 != len2 )
                {
                    builder.AppendLine("PLAYER 2 STATES LENGTH NOT EQUAL: " + len1 + " vs " + len2 );
                    val = 1;
                }

                for( int i = 0; i < len; i++ )
                {
                    bool meState = true;
                    bool otherState = true;

                    if( me._playerStates2[i] == null )
                    {
                        builder.AppendLine( i + " for Replay1 Player 2 is Null!" );
                        val = 1;
                        meState = false;
                    }

                    if( other._playerStates2[i] == null )
                    {
                        builder.AppendLine( i + " for Replay2 Player 2 is Null!" );
                        val = 1;
                        otherState = false;
                    }

                    if( !meState || !otherState )
                    {
                        continue;
                    }

                    int HP1 = me._playerStates2[i].Hp;
                    int HP2 = other._playerStates2[i].Hp;

                    if( HP1 != HP2 )
                    {
                        builder.AppendLine("Player2 Error-" + i + " : " + HP1 + " vs " + HP2);
                        val = 1;
                    }
                }
            }

            // The summary line is added only when something differed, and it uses the counts from
            // the first replay.
            if( val > 0 )
            builder.AppendLine( "Match Length: " + me._playerStates1.Count + "-" + me._playerStates2.Count );

            return val;
        }

        #endregion
    }
}
