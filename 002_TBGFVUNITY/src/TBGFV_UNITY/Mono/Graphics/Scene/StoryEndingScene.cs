/*
 * Plays a character's story ending. Load reads the character's dialogue pack, or four fallback
 * lines if there is none, and sets up the ending background portrait and a text window. It then
 * shows the first line and prepares three camera pans. Each key press shows the next line. Once
 * the lines run out, or when Fire3 or the system button is pressed during Entering, OnProceed is
 * called. MyUpdate runs the pans one after another; each waits out its start delay, then moves the
 * camera until it is near the end point and snaps it there. SetCharacter has to be called before
 * Load, because Load builds asset names from the character.
 */
using AnimationEngine;
using WelteLor.GraphicsLib.ImageEffects;
using WelteLor.TBGFV;
using TBGFV.GameCharacters;
using TBGFV_UNITY.Graphics.Sprites.Lib;
using TBGFV_UNITY.Mono.Serialized.DataModel;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// One camera move for the ending. Duration is stored in frames at 60 per second, while
    /// StartDelay is in seconds and is compared with a timer that counts up by deltaTime.
    /// </summary>
    internal struct CameraPan
    {
        public Vector2 StartPosition;
        public Vector2 EndPosition;
        public float Duration;
        public float StartDelay;
        public float FadeInSeconds;
        public float FadeOutSeconds;

        public CameraPan(Vector2 startPosition, Vector2 endPosition, float duration = 1f, float startDelay = 0f, float fadeInSeconds = 0f, float fadeOutSeconds = 0f)
        {
            StartPosition = startPosition;
            EndPosition = endPosition;
            // Seconds are converted to frames at 60 per second; for example, 3 gives 180. MyUpdate
            // divides by 60 again to get back to seconds.
            Duration = (duration * 60f);
            StartDelay = startDelay;
            FadeInSeconds = fadeInSeconds;
            FadeOutSeconds = fadeOutSeconds;
        }
    }

    public partial class StoryEndingScene : GameScene
    {
        #region Fields
        /// <summary>
        /// Used when SetCharacter isn't called before Load.
        /// </summary>
        private CharacterName characterName = CharacterName.Neosapien_Red_female;
        private BlankWindowController window;
        private Text text;

        private string[] dialogue;
        private int currentDialogue;

        private CameraPan[] camPan;
        private float sequenceTimer;
        private int currentPan;

        #endregion Fields

        #region Constructors

        public StoryEndingScene()
        {
        }

        public StoryEndingScene SetCharacter(CharacterName characterName)
        {
            this.characterName = characterName;
            return this;
        }

        public override void Load()
        {

            // The enum name is the base of every asset key; for example, the default character
            // looks up "Neosapien_Red_female-bundle" and "Endings/Neosapien_Red_femaleEnding".
            string cs = characterName.ToString();

            LoadingManager lm = GameSceneManager.Loading;
            EffectFactory effects = EffectFactory.Instance();

            StoryDialoguePack pack = lm.GetStoryPack(cs + "-bundle");

            // When no pack is found, four placeholder lines are used so the dialogue steps still
            // work.
            if( pack == null )
            {
                dialogue = new string[] {
                    "blah1",
                    "blah2",
                    "blah3",
                    "blah4"
                };
            }
            else
            {
                dialogue = pack.EndingText;
            }

            SpriteData bgSprite = UiHelpers.CreateResourceSprite("Endings/" + cs + "Ending", lm.GetMaterial("default"), cs + "-endingBackground");
            PortraitController bgGroup = effects.CreatePortrait(this.transform, bgSprite, false);
            bgGroup.SetPosition(new Vector2(960, 540));
            bgGroup.SetSortingLayer(3);

            window = lm.ClonePrefab(null,"TextWindowUI").GetComponent<BlankWindowController>();
            text = window.gameObject.GetComponentInChildren<Text>();
            window.isfading = false;

            window.GetCanvasGroup().interactable = false;
            window.GetCanvasGroup().blocksRaycasts = false;
            window.GetCanvasGroup().alpha = 1;

            window.transform.SetParent(GameSceneManager.MainCanvas.transform, false);
            // The window background is black at 40 percent opacity, so the ending image still
            // shows through.
            window.GetBackground().color = new Color(0, 0, 0, 0.4f);

            // The window is 1800 by 500 and centred on (960, 800).
            window.SetWindowPos(VectorExtensions.ToCenteredCanvasPosition(new Vector2(960, 800)));
            window.SetTextWindowDim(1800, 500);

            // Shows line one right away and moves currentDialogue to 1, so the first key press
            // shows line two.
            AdvanceDialogue();
            InitCamPan();
        }

        private void InitCamPan()
        {
            camPan = new CameraPan[3];
            // First pan: from 0 to 100 over 3 seconds. Second: from 100 to -100 after a 2 second
            // delay. Third: back to 0 after another 2 seconds.
            camPan[0] = new CameraPan(Vector2.zero, new Vector2(100, 0), 3);
            camPan[1] = new CameraPan(new Vector2(100, 0), new Vector2(-100, 0), 3, 2);
            camPan[2] = new CameraPan(new Vector2(-100, 0), new Vector2(0, 0), 3, 2);
        }

        public override void Unload()
        {
            Destroy(window.gameObject);
        }

        public override void HandleInput()
        {
            if( InputManager.anyKeyDown )
            {
                // Fire3 or the system button skips the rest of the dialogue, but only during
                // Entering.
                if( transitionState == TransitionState.Entering )
                {
                    if( InputManager.GetInput( NavAction.Fire3, PlayerNum.One ) || InputManager.IsSystemButtonDown( 12 ) )
                    {
                        OnProceed();
                        return;
                    }
                }

                // Each key shows the next line. When no lines are left, the scene proceeds only
                // during Entering.
                if( !AdvanceDialogue() )
                {
                    if( transitionState == TransitionState.Entering )
                    {
                        OnProceed();
                    }
                }
            }
        }

        public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);

            // All pans are done, so the camera stays where it is.
            if( currentPan >= camPan.Length )
            {
                return;
            }

            CameraPan c = camPan[currentPan];
            CameraManager cm = GameSceneManager.Cameras;

            // The delay counter is set back to 0 after each pan, so each delay counts from the end
            // of the pan before it.
            if( sequenceTimer < c.StartDelay )
            {
                sequenceTimer += Time.deltaTime;
            }
            else
            {
                // Each frame moves by fromPoint times deltaTime over the duration in seconds (the
                // frames stored, over 60), so a 3 second pan reaches its target in 3 seconds.
                if( !VectorExtensions.IsNearlyEqual(cm.GetPos(), c.EndPosition, 0.2f) )
                {
                    Vector2 fromPoint = c.EndPosition - c.StartPosition;

                    // Vector2.Lerp from zero returns fromPoint scaled by a clamped t. For example,
                    // for the first pan (100, 0) with Duration 180 at 1/60 second per frame, t is
                    // 1/180, so the camera moves about 0.56 per frame.
                    cm.Move(Vector2.Lerp(Vector2.zero, fromPoint, Time.deltaTime / (c.Duration / 60f)));
                }
                else
                {
                    // The camera is set exactly on the end point before the next pan starts, so
                    // each pan begins from a known spot.
                    cm.SetPos(c.EndPosition);
                    sequenceTimer = 0;
                    currentPan++;
                }
            }
        }

        private bool AdvanceDialogue()
        {
            // Returns false once every line has been shown and leaves the last line on screen.
            if( currentDialogue >= dialogue.Length )
            {
                return false;
            }

            text.text = dialogue[ currentDialogue ];
            currentDialogue++;

            return true;
        }

        public override string ToString()
        {
            string s = GetType().Name + "\n";
                s += "Dialogue " + currentDialogue + " of " + dialogue.Length + "\n";
                // Pans are shown counting from 1.
                s += "Pan " + ( currentPan + 1 ) + " of " + camPan.Length;

            return s;
        }

        #endregion Methods
    }
}
