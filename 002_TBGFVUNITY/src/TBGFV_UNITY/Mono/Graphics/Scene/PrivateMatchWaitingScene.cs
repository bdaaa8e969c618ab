/*
 * Shows a darkened full-screen text window saying an invite went to the named friend and is
 * awaiting a response, along with a prompt label that starts empty. SetInvitee has to run before
 * Load, because Load builds the message from inviteeName. Input is ignored until OnSelect fills in
 * the prompt and sets setupComplete. After that, any key calls OnProceed. Unload destroys the
 * window that Load cloned.
 */
using System;
using System.Timers;
using AnimationEngine;
using App.WrappedText;
using WelteLor.GraphicsLib.ImageEffects;
using Steamworks;
using TBGFV.RandomUtilities;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;
using Random = UnityEngine.Random;
using TBGFV;
using TBGFV_UNITY.Mono.Graphics.Scene.MainMenu;
using TBGFV_UNITY.Graphics.Sprites.Lib;
using TBGFV.GameEngine;
using TBGFV.DataModel;
using Debug = UnityEngine.Debug;
using WelteLor.MathHelper.Tween;
using UnityEngine.UI;
using TBGFV_UNITY.Mono.Graphics.Scene;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class PrivateMatchWaitingScene : GameScene
    {
        #region Fields

        private const float SelectTime = 31;
        private float selectTimer;
        private BlankWindowController window;

        private Text text;
        private Transform canvasTrans;
        private Transform bufferTrans;
        private string inviteeName;
        private bool inviteAccepted;
        /// <summary>
        /// Set only by OnSelect; while it is false, HandleInput ignores every key.
        /// </summary>
        private bool setupComplete;

        private const string ContinuePrompt = "Press any key to continue";

        #endregion Fields

        #region Constructors

        public PrivateMatchWaitingScene()
        {
        }

        /// <summary>
        /// Returns this scene so the call can be chained into GameSceneManager.AddScene; it resets the
        /// wait timer for every new invite.
        /// </summary>
        public PrivateMatchWaitingScene SetInvitee(string name)
        {
            this.inviteeName = name;
            selectTimer = 0;
            return this;
        }

        public override void Load()
        {
            LoadingManager lm = GameSceneManager.Loading;
            EffectFactory effects = EffectFactory.Instance();

            // The main canvas becomes the window's parent below; the canvas behind it is only
            // stored here.
            canvasTrans = GameSceneManager.MainCanvas.GetComponent<RectTransform>();
            bufferTrans = GameSceneManager.GetBehindCanvas().GetComponent<RectTransform>();
            // The prefab is cloned with no parent and attached to the main canvas with
            // SetParent(..., false). That call keeps the prefab's local layout values instead of
            // its world position.
            window = lm.ClonePrefab(null, "TextWindowUI").GetComponent<BlankWindowController>();
            text = window.gameObject.GetComponentInChildren<Text>();
            // Turns the fade off and sets alpha to 1, so the window shows at once. It doesn't take
            // clicks or block raycasts.
            window.isfading = false;
            window.GetCanvasGroup().interactable = false;
            window.GetCanvasGroup().blocksRaycasts = false;
            window.GetCanvasGroup().alpha = 1;

            window.transform.SetParent(canvasTrans, false);
            // The background is black at 80 percent opacity, which dims the scene behind the
            // message.
            window.GetBackground().color = new Color(0, 0, 0, 0.8f);

            // Centred on ScreenLayout.Origin and sized 1920 by 1000.
            window.SetWindowPos(VectorExtensions.ToCenteredCanvasPosition(ScreenLayout.Origin));
            window.SetTextWindowDim(1920, 1000);

            // The message runs over three lines, with the friend's name alone on the middle one.
            text.text = "Invite sent to " + "\n" + inviteeName + "\n" + " Awaiting response";

            GameObject g = lm.GetTextObject(transform, GameFont.BlueText);
            pressAnyKeyToContinue = new LabelElement();
            // Created with empty text, so nothing shows until OnSelect sets the prompt.
            pressAnyKeyToContinue.Create(
                "",
                g,
                Color.white,
                0,
                10,
                new Vector2(960, 810),
                false,
                1f
            );
            // Sorting order 1300 for the prompt label.
            pressAnyKeyToContinue.SetSortingOrder(1300);
            pressAnyKeyToContinue.SetScale(new Vector2(1, 1));
            pressAnyKeyToContinue.SetCharacterSpacing(8);
            pressAnyKeyToContinue.SetAlignment(1);
            pressAnyKeyToContinue.SetVisible(true);

        }

        public override void Unload()
        {
            Destroy(window.gameObject);
        }

        #endregion Constructors


        #region Methods

        public override void HandleInput()
        {
            // Input.anyKeyDown is true only on the frame a key or button first goes down, so
            // holding a key calls OnProceed once.
            if (setupComplete && Input.anyKeyDown)
            {
                OnProceed();
            }
        }

        private void OnSelect()
        {
            // Showing the prompt and enabling input happen together, so the player never sees the
            // prompt while input is still blocked.
            pressAnyKeyToContinue.SetText(ContinuePrompt);
            setupComplete = true;
        }

        #endregion Methods
    }
}
