/*
 * The title screen. When built, it starts the LAKE song and creates a pulsing "press key" sprite,
 * a logo, a slowly rotating wheel at 0.8 alpha, and a black cover. The cover fades away as the
 * scene transitions in. Transitions take 1.0 second to come on and 0.7 seconds to go off. Once the
 * scene is active, any key press dismisses it and then calls the action set through SetOnStart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using TBGFV.DataModel;
using AnimationEngine;
using Audio;

namespace TBGFV_UNITY.Mono.Graphics.Scene {
    public class TitleScene:GameScene {
        private const float AlphaStep = 0.01f;
        private const float PulseAmplitude = 0.025f;
        private const float AlphaOffset = 0.4f;
        private const float BaseValue = 1f;

        private SpriteRenderer _pressKeyRenderer;
        private SpriteRenderer _logoRenderer;
        private SpriteRenderer _wheelRenderer;

        private SpriteRenderer _foregroundRenderer;
        private System.Action _onStart;

        private List<SpriteRenderer> _renderers = new List<SpriteRenderer>(10);


        public void SetOnStart(System.Action action) {
            _onStart = action;
        }

        private void Awake() {
            SetTransitionOnTime(1.0f);
            SetTransitionOffTime(.7f);
        }

        public override void BuildScreen() {

            // Play only swaps in the track, without starting it. ClearCrossfade needs that current
            // track, sets its pitch to 1, empties the crossfade slots, and then starts playback.
            MusicManager.Instance.Play(Songs.LAKE,
                      false,
                      1.0f);
            MusicManager.Instance.ClearCrossfade(1.0f);

            _pressKeyRenderer = SpriteFactory.CreateSprite(gameObject,"Graphics/Screens/pressKeyStart","pressKeyMessage",true);
            // The prompt sits 4 units below the scene origin.
            _pressKeyRenderer.transform.localPosition = new Vector2(0.0f,-4.0f);
            _pressKeyRenderer.sortingOrder = 0;
            _renderers.Add(_pressKeyRenderer);

            _logoRenderer = SpriteFactory.CreateSprite(gameObject,"Graphics/Screens/logo2","logo",true);
            _logoRenderer.sortingOrder = 0;
            _renderers.Add(_logoRenderer);

            _wheelRenderer = SpriteFactory.CreateSprite(gameObject,"Graphics/Screens/elementWheelFlat2","wheel",true);
            _renderers.Add(_wheelRenderer);
            SpriteFader.SetAlpha(_wheelRenderer,0.8f);

            // Sorting layer 1 places the wheel on a different layer from the sprites left on their
            // default layer.
            _wheelRenderer.sortingLayerID = 1;
            _wheelRenderer.sortingOrder = 0;

            // A black screen-sized cover whose alpha is 1 - GetTransitionAlpha(), so it lifts as the scene fades
            // in.
            _foregroundRenderer = SpriteFactory.CreateRect(gameObject,Color.black,new Vector3(1920,1920,1),"Foreground","Default");
            _foregroundRenderer.sortingOrder = 2;

        }
        /// <summary>
        /// This is exposed as a method so BootstrapTitle can pass it as a delegate that the
        /// letterbox polls.
        /// </summary>
        public float FadeAlpha() {
            return GetTransitionAlpha();
        }
        public override void Teardown() {

        }
        /// <summary>
        /// A key press only counts while IsActive() holds. ExitAndDismiss() runs before the callback.
        /// </summary>
        public override void HandleInput() {
            if(IsActive()&&Input.anyKeyDown) {
                ExitAndDismiss();


                if(_onStart!=null) {
                    _onStart();
                }
            }
        }

        public override void MyUpdate(bool otherScreenHasFocus,bool coveredByOtherScreen) {
            base.MyUpdate(otherScreenHasFocus,coveredByOtherScreen);
            // The cover is only updated while the scene is coming on or active. During the
            // transition off, it keeps the last alpha it was given.
            if(GetState()==SceneState.Active||GetState()==SceneState.TransitionOn) {
                SpriteFader.SetAlpha(_foregroundRenderer,1.0f-GetTransitionAlpha());
            }

            // Both values use sin(t·3.5), which has a period of about 1.8 s. The scale swings
            // between 0.975 and 1.025. The alpha expression comes to 1 + sin + 0.4, so it ranges
            // from 0.4 to 2.4 before it reaches SetAlpha.
            var pressKeyScale = BaseValue + Mathf.Sin(Time.time*3.5f)*PulseAmplitude;
            var pressKeyAlpha = BaseValue + Mathf.Sin(Time.time*3.5f) +AlphaOffset;

            SpriteFader.SetAlpha(_pressKeyRenderer,pressKeyAlpha);
            _pressKeyRenderer.transform.localScale = new Vector2(pressKeyScale,pressKeyScale);

            // The wheel turns 2 degrees per second. Adding 360 before taking % 360 keeps the angle
            // within 0 to 360.
            _wheelRenderer.transform.eulerAngles = new Vector3(0.0f,0.0f,System.Convert.ToSingle((_wheelRenderer.transform.eulerAngles.z+Time.deltaTime*2.0+360.0)%360.0));
        }
    }
}
