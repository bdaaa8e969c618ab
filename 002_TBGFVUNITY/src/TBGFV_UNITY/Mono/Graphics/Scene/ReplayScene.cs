/*
 * Plays back a recorded match. Load builds the combat map from the replay, starts its music, turns
 * on the UI and scene roots, and creates two screen labels for each player's state. MyUpdate
 * advances the replay in fixed steps whose length the keyboard can shorten or lengthen, then
 * blends the map by the leftover fraction. HandleInput maps Tab, minus, equals, 0 and 9 to input
 * passthrough, speed control and a state-text toggle. Unload undoes what Load turned on, destroys
 * this component, starts the fader and sets the engine up again.
 */
using AnimationEngine;
using Audio;
using WelteLor.GraphicsLib.ImageEffects;
using WelteLor.MathHelper.Tween;
using WelteLor.TBGFV;
using System;
using System.Linq;
using System.Text;
using TBGFV.DataModel;
using TBGFV.GameEngine;
using TBGFV.GameEngine.Input;
using TBGFV_UNITY.Graphics.Sprites.Lib;
using TBGFV_UNITY.Mono.Serialized.DataModel;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class ReplayScene : GameScene
    {
        /// <summary>
        /// Sizes only playerNums; playerInputStates always holds two entries.
        /// </summary>
        public int PlayerCount = 1;

        private PlayerInputState[] playerInputStates;
        private PlayerNum[] playerNums;

        private InputManager m_im;

        #region Overridden

        public ReplayScene()
        {
            m_im = InputManager.Instance;
        }

        public override void Load()
        {
            // The map has to exist before UpdateMap and Interpolate use it.
            combatMap = replay.CreateMap();

            playerInputStates = new PlayerInputState[2];
            playerInputStates[0] = new PlayerInputState();
            playerInputStates[1] = new PlayerInputState();

            playerNums = new PlayerNum[PlayerCount];

            // Plays the song at index 1, so the replay's song list must hold at least two entries.
            MusicManager.Instance.Play(replay.Songs()[1].Loop().Song(),false,1);
            MusicManager.Instance.ClearCrossfade(1);

            UiHelpers.ActiveParent.SetActive(true);
            GameSceneManager.SceneRoot.SetActive(true);


            EngineManager.GetInstance().UpdateMap(combatMap,replay.Stage());
            EngineManager.GetInstance().ScaleMap(replay.Stage(),false);

            int fontSize = 30;
            // Scales size 30 from a 1920x1080 reference to the smaller of the two screen ratios.
            // For example, at 1366x768 both ratios give 21, so the font size is 21.
            int x = Mathf.Min(Mathf.FloorToInt(Screen.width * fontSize / 1920), Mathf.FloorToInt(Screen.height * fontSize / 1080));

            GameObject textObject1 = new GameObject("Player1 Text");
            // GUIText places its text in viewport coordinates, so (0.25, 0.97) is near the top of
            // the screen, a quarter of the way across.
            textObject1.transform.position = new Vector3(0.25f, 0.97f, 0f);
            textObject1.transform.parent = this.transform;
            player1Text = textObject1.AddComponent<GUIText>();
            player1Text.enabled = true;
            player1Text.text = string.Empty;
            player1Text.fontSize = x;
            player1Text.fontStyle = FontStyle.Bold;
            player1Text.color = Color.blue;

            GameObject textObject2 = new GameObject("Player2 Text");
            textObject2.transform.position = new Vector3(0.70f, 0.97f, 0f);
            textObject2.transform.parent = this.transform;
            player2Text = textObject2.AddComponent<GUIText>();
            player2Text.enabled = true;
            player2Text.text = string.Empty;
            player2Text.fontSize = x;
            player2Text.fontStyle = FontStyle.Bold;
            player2Text.color = Color.blue;
        }

        #endregion

        public override void Unload()
        {
            MusicManager.Instance.Unload();

            // Both UI parents are detached before they are deactivated.
            UiHelpers.ActiveParent.transform.parent = null;
            UiHelpers.InactiveParent.transform.parent = null;
            UiHelpers.ActiveParent.SetActive(false);
            GameSceneManager.SceneRoot.SetActive(false);
            // Unity destroys the component after the current update, so the fade and engine setup
            // below still run.
            Destroy(this);

            GameSceneManager.GetFader().TransitionAlpha(1, 0, 0.8f);
            GameSceneManager.GetFader().TransitionColor(0, 1, 1);

            EngineManager.GetInstance().Setup();
        }

        public override void HandleInput()
        {
            // While Tab is held, replay.Play gets true; releasing Tab turns that off again.
            if(InputManager.IsKeyHeld(KeyCode.Tab))
            {
                enableInput = true;
            }
            else if (InputManager.IsKeyUp(KeyCode.Tab))
            {
                enableInput = false;
            }

            // Slow down motion
            if(InputManager.IsKeyHeld(KeyCode.Minus))
            {
                // Each frame the key is held shortens the step interval by 1/240 second. For
                // example, four frames change the step from 1/30 to 1/60 second, which doubles
                // playback speed.
                ReplaySpeedModifier -= 1f / 240f;
            }

            // Speed up motion
            if(InputManager.IsKeyHeld(KeyCode.Equals))
            {
                // Each frame the key is held lengthens the step interval by 1/240 second, which
                // slows playback.
                ReplaySpeedModifier += 1f / 240f;
            }

            // Reset motion speed to normal
            if(InputManager.IsKeyHeld(KeyCode.Alpha0))
            {
                // A modifier of zero gives the base step of 1/30 second.
                ReplaySpeedModifier = 0f;
            }

            // lastState makes the toggle happen once per press of 9, not once per frame while 9 is
            // held.
            if(InputManager.IsKeyHeld(KeyCode.Alpha9) && !lastState)
            {
                lastState = true;
                showText = !showText;
            }
            else if(!InputManager.IsKeyHeld(KeyCode.Alpha9))
            {
                lastState = false;
            }
        }

        #region Fields

        protected GameObject ReplayRoot;
        protected SpriteRenderer ReplaySprite;

        /// <summary>
        /// Base length of one replay step in seconds; ReplaySpeedModifier is subtracted from it.
        /// </summary>
        private float jogModulo = 1 / 30f;
        /// <summary>
        /// Time not yet used by replay steps, carried over from frame to frame.
        /// </summary>
        private float jogLength;
        private bool enableInput;

        /// <summary>
        /// When true, the step loop in MyUpdate stops after one step per frame.
        /// </summary>
        private bool jog = false;
        private float ReplaySpeedModifier;

        private bool lastState;

        private GUIText player1Text;
        private GUIText player2Text;

        private bool showText;

        private StringBuilder statesBuilder1 = new StringBuilder(100);
        private StringBuilder statesBuilder2 = new StringBuilder(100);

        #endregion

        #region Methods

        public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.MyUpdate(otherScreenHasFocus,coveredByOtherScreen);

            replay.Tick(Time.deltaTime);

            jogLength += Time.deltaTime;

            float timeMod = jogModulo - ReplaySpeedModifier;
            // If the modifier brings the interval to zero or below, the interval is set to 1/240
            // second instead.
            if(timeMod <= 0f) timeMod = 1f / 240f;
            // Runs one replay step for each full interval in the collected time and keeps the
            // rest. For example, with a 1/30 second interval, a 0.05 second frame runs one step
            // and leaves about 0.0167 seconds.
            while(jogLength >= timeMod)
            {
                replay.Play(enableInput);
                jogLength -= timeMod;

                if(jog) break;
            }

            // Blends the drawing by the leftover fraction of the adjusted interval.
            combatMap.Interpolate(jogLength / timeMod);
            EngineManager.GetInstance().UpdateMap(combatMap,replay.Stage());

            if(showText)
            {
                // Setting Length to 0 empties the builders so they can be reused each frame.
                statesBuilder1.Length = 0;
                statesBuilder2.Length = 0;

                // Index 0 fills the left label and index 1 fills the right label.
                replay.AppendStates(0,statesBuilder1);
                replay.AppendStates(1,statesBuilder2);
                player1Text.text = statesBuilder1.ToString();
                player2Text.text = statesBuilder2.ToString();
            }
            else
            {
                // When the state text is off, both labels are cleared every frame.
                player1Text.text = string.Empty;
                player2Text.text = string.Empty;
            }
        }

        public override string ToString()
        {
            var builder = new StringBuilder(20);
            builder.AppendLine(GetType().Name);
            builder.AppendLine("Transition: " + transitionState);
            builder.AppendLine("------------");
            builder.AppendLine(replay.ToString());

            return (builder.ToString());
        }

        #endregion
    }
}
