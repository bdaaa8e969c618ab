/*
 * Plays the pre-match conversation between two characters. Setup stores the protagonist and
 * antagonist and must run before Enter. Enter loads the protagonist's story pack, checks that it
 * belongs to that character and picks the conversation with the antagonist. It then builds a
 * dimming overlay, two text windows and two facing portraits, and shows the first line. Each key
 * press advances one line through GetNextDialogue; the pause button, or running out of lines while
 * idle, ends the scene. When the speaker changes, the windows swap canvases, the portraits swap
 * sorting layers and the listener's text turns grey.
 */
using System;
using AnimationEngine;
using TBGFV.GameCharacters;
using TBGFV_UNITY.Mono.Serialized.DataModel;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene 
{
    public partial class PrematchDialogueScene : GameScene
    {
        private StoryDialogue mStory;
        /// <summary>
        /// Starts true to match Enter's layout, where the protagonist's window sits on the
        /// protagonist canvas and its face is on the active layer.
        /// </summary>
        private bool mProtagonistSpeak = true;
        private CharacterName mProtagonist;
        private CharacterName mAntagonist;
        private BlankWindowController mProtagWindow;
        private BlankWindowController mDeutWindow;
        private Text mProtagText, mDeutText;
        private int mSpeakIndex;
        private Transform mProtagParent, mDeutParent;
        /// <summary>
        /// The speaker's face sorts at 7, above the listener's at 6; both sit above the overlay at
        /// 2.
        /// </summary>
        private int mActiveLayer = 7;
        private int mInactiveLayer = 6;

        public PrematchDialogueScene() { }

        public PrematchDialogueScene Setup ( CharacterName protag, CharacterName antag )
        {
            mProtagonist = protag;
            mAntagonist = antag;
            
            return this;
        }

        override public void Enter ()
        {
            LoadingManager lLoadingManager = GameSceneManager.Loading;
            EffectFactory lMorpher = EffectFactory.Instance();

            // The pack name is the protagonist's name followed by "-bundle".
            StoryDialoguePack lPack = lLoadingManager.GetStoryPack (mProtagonist + "-bundle");
            SpriteData lBlack = UiHelpers.CreateColorSprite(Color.black, lLoadingManager.GetMaterial("default"), "overlay");
            PortraitController lOverlay = lMorpher.CreatePortrait(transform, lBlack, false);

            lOverlay.SetDimensions(new Vector2(1920, 1920));
            // 1920 × 2 × 0.25 = 960 and 1080 × 2 × 0.25 = 540, which places the 1920-square
            // overlay at (960, 540).
            lOverlay.SetPosition(new Vector2( 1920 *2f * 0.25f, 1080 * 2f * 0.25f));
            lOverlay.SetAlpha(0.8f);
            lOverlay.SetSortingOrder(2);

            // A pack for a different character throws an exception before any window is built.
            if(lPack.Character != mProtagonist)
            {
                throw new Exception("Loaded StoryDialoguePack does not match initialization!  Expected|Got: " + mProtagonist + "|" + lPack.Character);
            }

            mStory = lPack.GetConversation( mAntagonist );

            mProtagParent = GameSceneManager.GetProtagonistCanvas().transform;
            mDeutParent = GameSceneManager.GetDeutagonistCanvas().transform;

            mProtagWindow = lLoadingManager.ClonePrefab(null, "TextWindowUI").GetComponent<BlankWindowController>();
            mProtagText = mProtagWindow.gameObject.GetComponentInChildren<Text>();
            mProtagWindow.mAutoSelect = false;
            // Both windows are display-only: not interactable and not blocking raycasts, so clicks
            // pass through.
            mProtagWindow.GetCanvasGroup().interactable = false;
            mProtagWindow.GetCanvasGroup().blocksRaycasts = false;
            mProtagWindow.GetCanvasGroup().alpha = 1f;
            mProtagWindow.transform.SetParent(mProtagParent, false);
            mProtagWindow.GetBackground().color = new Color(0,0,0,0.8f);

            mDeutWindow = lLoadingManager.ClonePrefab(null, "TextWindowUI").GetComponent<BlankWindowController>();
            mDeutText = mDeutWindow.gameObject.GetComponentInChildren<Text>();
            mDeutWindow.mAutoSelect = false;
            mDeutWindow.GetCanvasGroup().interactable = false;
            mDeutWindow.GetCanvasGroup().blocksRaycasts = false;
            mDeutWindow.GetCanvasGroup().alpha = 1f;
            mDeutWindow.transform.SetParent(mDeutParent, false);
            mDeutWindow.GetBackground().color = new Color(0,0,0,0.7f);

            mProtagWindow.SetWindowPos(VectorExtensions.ToCenteredCanvasPosition(new Vector2(900, 450)));
            mProtagWindow.SetTextWindowDim(1800, 500);

            mDeutWindow.SetWindowPos(VectorExtensions.ToCenteredCanvasPosition(new Vector2(1020, 500)));
            mDeutWindow.SetTextWindowDim(1800, 500);

            Vector2 lLeftFacePos = VectorExtensions.ToGridSpace(mProtagWindow.transform.position)
                + new Vector3(-350 * 2,0);
            mProtagFace = lMorpher.CreatePortrait(transform, mProtagonist + "face", 
                lLeftFacePos, Vector2.zero, false, false);

            mProtagFace.SetDimensions(new Vector2(1.5f, 1.5f));
            mProtagFace.SetSortingOrder(mActiveLayer);
            mProtagFace.SetSprite(4);

            Vector2 lRightFacePos = VectorExtensions.ToGridSpace(mDeutWindow.transform.position)
                + new Vector3(350 * 2,0);
            mDeutFace = lMorpher.CreatePortrait(transform, mAntagonist + "face",
                lRightFacePos, Vector2.zero, false, false);

            mDeutFace.SetDimensions(new Vector2(1.5f, 1.5f));
            // Mirrored so that the two portraits face each other.
            mDeutFace.FlipX(true);
            mDeutFace.SetSortingOrder(mInactiveLayer);
            mDeutFace.SetSprite(4);

            // The first line shows as soon as the scene enters, without waiting for a key.
            GetNextDialogue();
        }

        override public void Exit ()
        {
            Destroy(mProtagWindow.gameObject);
            Destroy(mDeutWindow.gameObject);
        }

        override public void HandleInput () {
            // Only frames where a key was pressed advance the conversation.
            if(!InputManager.anyKeyDown)
            {
                return;
            }
            else if (InputManager.CheckButtonDown(4, PlayerNum.One)
                || InputManager.IsSystemButtonDown(12))
            {
                ExitScene();
                return;
            }
            else if(!GetNextDialogue() && IsIdle ())
            {
                ExitScene();
                return;
            }
        }

        private bool GetNextDialogue()
        {
            // Past the last index, no line is shown. With 3 lines, calls show indices 0, 1 and 2,
            // and the fourth call returns false; an empty conversation returns false on the first
            // call.
            if(mSpeakIndex > mStory.Conversation.Length-1)
            {
                return false;
            }

            Dialogue lDialogue = mStory.Conversation[mSpeakIndex];

            // The layout swaps only when the speaker changes; otherwise only the current speaker's
            // text is replaced.
            if(mProtagonistSpeak != lDialogue.ProtagonistSpeaking)
            {
                mProtagonistSpeak = lDialogue.ProtagonistSpeaking;

                if(lDialogue.ProtagonistSpeaking)
                {
                    mProtagWindow.transform.SetParent(mProtagParent, false);
                    mDeutWindow.transform.SetParent(mDeutParent, false);
                    mProtagFace.SetSortingOrder(mActiveLayer);
                    mDeutFace.SetSortingOrder(mInactiveLayer);

                    mProtagText.color = Color.white;
                    mDeutText.color = new Color(0.39215687f,0.39215687f,0.39215687f,1.000f);
                    mProtagText.text = lDialogue.Text;
                }
                else
                {
                    // The windows trade canvases, so the speaking character's window is always the
                    // one under the protagonist canvas.
                    mProtagWindow.transform.SetParent(mDeutParent, false);
                    mDeutWindow.transform.SetParent(mProtagParent, false);
                    mProtagFace.SetSortingOrder(mInactiveLayer);
                    mDeutFace.SetSortingOrder(mActiveLayer);

                    // The listener's text is set to mid grey, and the speaker's to white.
                    mProtagText.color = new Color(0.39215687f,0.39215687f,0.39215687f,1.000f);
                    mDeutText.color = Color.white;
                    mDeutText.text = lDialogue.Text;
                }

                mProtagFace.SetReaction(lDialogue.ProtagonistReaction);
                mDeutFace.SetReaction(lDialogue.AntagonistReaction);
            }
            else
            {
                if(lDialogue.ProtagonistSpeaking)
                {
                    mProtagText.text = lDialogue.Text;
                }
                else
                {
                    mDeutText.text = lDialogue.Text;
                }

                // Both reactions are updated on every line, whoever speaks.
                mProtagFace.SetReaction(lDialogue.ProtagonistReaction);
                mDeutFace.SetReaction(lDialogue.AntagonistReaction);
            }

            // The index advances only after a line has been shown.
            mSpeakIndex++;
            return true;
        }
    }
}
