using AnimationEngine;
using App.WrappedText;
using Steamworks;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class PrivateMatchWaitingScene
    {
        private LabelElement pressAnyKeyToContinue;

        /// <summary>
        /// Listens for the friend's answer to the invite: joining is an accept, a failed session a
        /// decline.
        /// </summary>
        public override void OnEnter()
        {
            Callback<P2PSessionRequest_t>.Create(OnInviteAccepted);
            Callback<P2PSessionConnectFail_t>.Create(OnInviteDeclined);
        }

        private void OnInviteAccepted(P2PSessionRequest_t answer)
        {
            inviteAccepted = true;
            OnSelect();
        }

        private void OnInviteDeclined(P2PSessionConnectFail_t answer)
        {
            inviteAccepted = false;
            OnSelect();
        }

        /// <summary>
        /// Until the answer, lets Steam deliver it; SelectTime seconds without one end the wait as a
        /// decline does.
        /// </summary>
        public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);
            if (setupComplete)
            {
                return;
            }

            SteamAPI.RunCallbacks();
            selectTimer += Time.deltaTime;
            if (!setupComplete && selectTimer >= SelectTime)
            {
                OnSelect();
            }
        }

        /// <summary>
        /// An accepted invite goes on to the two-player character select (the match runs as the local
        /// versus); otherwise the wait closes over the invite list.
        /// </summary>
        protected override void OnProceed()
        {
            if (inviteAccepted)
            {
                MultiplayerSelectController.GetInstance().Open();
            }
            else
            {
                ExitScene();
            }
        }
    }
}
