/*
 * Lets the player pick a friend to challenge to a private match, or back out to the online mode
 * menu. A pick records the friend with InviteService and pushes a PrivateMatchWaitingScene that
 * names that friend. hasSelected and currentSelectionTimer block a second pick until MyUpdate has
 * counted half a second since the last one. Unload destroys the two held GameObjects and clears
 * the references.
 */
using WelteLor.GraphicsLib.ImageEffects;
using WelteLor.MathHelper.Tween;
using WelteLor.TBGFV;
using Steamworks;
using System;
using System.Diagnostics;
using Audio;
using TBGFV.DataModel;
using TBGFV_UNITY.Graphics.Sprites.Lib;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = TBGFV.RandomUtilities.Random;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class PrivateMatchInviteScene : GameScene
    {
        #region Fields
        private const float SelectTime = 15.0f;

        private GameObject _canvastry;

        /// <summary>
        /// Set once in Awake to a random value between 60 and 120; for example, a random value of
        /// 0.5 gives 90.
        /// </summary>
        private double nextYes;

        private const double yesOffLowValue = 60.0;
        private const double yesOffHighValue = 120.0;

        private readonly Vector2 acceptTextOffset = new Vector2(360, -350);
        /// <summary>
        /// Stays true after a pick until MyUpdate has counted 0.5 seconds, so repeated confirms
        /// push only one waiting scene.
        /// </summary>
        private bool hasSelected;

        private float currentSelectionTimer;

        GameObject inviteSends;

        private GameObject _custominivtes;

        #endregion Fields

        #region Constructors

        public PrivateMatchInviteScene()
        {
            
        }

        #endregion Constructors


        #region Methods

        private void Awake()
        {
            nextYes = yesOffLowValue + UnityEngine.Random.value*(yesOffHighValue - yesOffLowValue);
        }

        private void HandleCancel()
        {
            // Ignores cancel while the scene is exiting, so a second load isn't started on top of
            // the first.
            if(transitionState == TransitionState.Exiting) return;
            LoadingScene.LoadScene(GameSceneManager,true,GameScene.GetScene<OnlineModeSelectScene>());
            SoundManager.Instance.PlaySound(Sounds.confirm.ToString());
        }

        private void OnProceed(FriendEntry lobbies)
        {
            if (transitionState == TransitionState.Exiting) return;
            if (hasSelected) return;

            // Restarts the count, so the lock is released 0.5 seconds after this pick and not
            // after an older one.
            currentSelectionTimer = 0.0f;

            Debug.Log("Selected " + lobbies.GetName() + " with ID: " + lobbies.GetSteamIDFriend().GetAccountID().m_AccountID);

            InviteService.Instance().SetChallengedFriend(lobbies);

            hasSelected = true;

            // SetInvitee returns the waiting scene itself, which lets it be configured and added
            // in one call.
            GameSceneManager.AddScene(GameScene.GetScene<PrivateMatchWaitingScene>().SetInvitee(lobbies.GetName()));

            SoundManager.Instance.PlaySound(Sounds.confirm.ToString());
        }


        public override void HandleInput()
        {
            if (InputManager.GetInput(NavAction.Cancel, PlayerNum.One) ||
                InputManager.IsSystemButtonDown(10))
            {
                HandleCancel();
                return;
            }
        }

        public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);

            // The timer doesn't advance while this scene is covered, so the lock on picks stays in
            // place until the scene is uncovered and another half second has passed.
            if (coveredByOtherScreen)
            {
                return;
            }

            currentSelectionTimer += Time.deltaTime;

            if (currentSelectionTimer >= 0.5f)
            {
                hasSelected = false;
            }
        }

        public override void Unload()
        {
            Destroy(_canvastry);
            Destroy(_custominivtes);
            _custominivtes = null;
            _canvastry = null;
        }
        #endregion Methods
    }
}
