/*
 * Options screen. Each control listener writes its value into mOptions and sets mSave. The volume
 * listeners also update their percentage label and refresh the audio mixer. Resolution and
 * fullscreen changes go to the display, while the controls and tutorial buttons open other scenes.
 * Back input only moves selection to the options button; it does not leave the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TBGFV.GameCharacters;
using TBGFV.GameObjects.Player;
using TBGFV.DataModel;
using System.Collections.Generic;
using TBGFV_UNITY.Mono.MainMenu;
using TBGFV_UNITY.Mono.Serialized.DataModel;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using Audio;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
	public partial class MainOptionsScene : GameScene 
	{

        private GameOptions mOptions;
        private bool mSave;
        private ScrollWindowController mOptionsWindowController;
		#region sliders
		private Scrollbar volumeSlider, sfxSlider, musicSlider;
		private Button controlsButton, optionsButton;
		private Toggle hookResetToggle, pieceShadowToggle;
		private Dropdown resolutionDropdown;
		private Button tutorialButton;
		private float mSFXTimer;
		#endregion
		public bool skipIntro;
        private GameObject mFirstSelected;
        private GameObject mElement;
        private Text masterVolumeText, musicVolumeText, sfxVolumeText;
        private List<Resolution> mResolutions;
		
		public MainOptionsScene () : base()
		{
			// The scene fades in over 0.3 seconds and out over 0.2.
			SetTransitionOnTime(0.3f);
			SetTransitionOffTime(0.2f);
		}

        override public void Exit()
        {
            Destroy(mOptionsWindowController.gameObject);
        }

		public override void HandleInput ()
		{
            // Input is ignored while transitioning.
            if ( !IsIdle() )
            {
                return;
            }
			if ( InputManager.CheckButtonDown ( 3, PlayerNum.One )
				|| InputManager.CheckButtonDown ( 3, PlayerNum.Two )
                || InputManager.IsSystemButtonDown ( 10 ) )
            {
            	// Back returns focus to the options button.
            	EventSystem.current.SetSelectedGameObject ( optionsButton.gameObject );
			}
		}

		public override void MyUpdate (bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// The options element is hidden while another screen, such as controls, covers this
			// one.
			mElement.SetActive(!coveredByOtherScreen);
			// On the first update, the first control gets focus, unless another screen has focus.
			if (FirstUpdate && !otherScreenHasFocus)
			{
				EventSystem.current.SetSelectedGameObject ( mFirstSelected );
			}
			base.MyUpdate ( otherScreenHasFocus, coveredByOtherScreen );
            mOptionsWindowController.CenterOnDefault ( HasFocus () );
		}

		#region slider listeners
		private void OnVolumeSliderValueChanged (float value)
		{
			mSave = true;
			mOptions.MasterVolume = value;
			// A slider value of 0.75 shows "75"; the cast truncates.
			masterVolumeText.text = ((int)(value * 100)).ToString ();
			PathConfig.GetInstance ().RefreshAudioMixer ();
		}

		private void OnMusicSliderValueChanged ( float value )
		{
			mSave = true;
			mOptions.MusicVolume = value;
			musicVolumeText.text = ((int)(value * 100)).ToString ();
            PathConfig.GetInstance().RefreshAudioMixer();
        }

		private void OnSoundSliderValueChanged ( float value )
		{
			mSave = true;
			mOptions.SFXVolume = value;
			sfxVolumeText.text = ((int)(value * 100)).ToString ();
			PathConfig.GetInstance ().RefreshAudioMixer ();

			// 200 × 0.001 = 0.2 s, so dragging the slider plays the preview sound at most about
			// five times a second.
			if ( Time.realtimeSinceStartup - mSFXTimer >= 200 * 0.001f )
			{
				SoundManager.Instance.PlaySound (
					Sounds.RotatePop.ToString());
				mSFXTimer = Time.realtimeSinceStartup;
			}
		}

      
		private void OnPieceShadowToggleValueChanged ( bool isOn )
		{
			mSave = true;
			// Inverted: the toggle being on means the shadow is shown.
			mOptions.DisablePieceShadow = !isOn;
		}

		private void OnFullscreenToggleValueChanged ( bool isOn )
		{
			mSave = true;
            mOptions.UseFullScreen = isOn;
            // The current dropdown resolution is applied again before the fullscreen flag is
            // changed.
            OnResolutionValueChanged ( resolutionDropdown.value );
			Screen.fullScreen = isOn;
		}

        private void OnResolutionValueChanged(int choice)
        {
            // A null list or an index outside 0..Count-1 is logged and ignored.
            if(mResolutions == null || choice >= mResolutions.Count || choice < 0)
            {
                Debug.LogWarning ("Unknown Resolution Choice: " + choice);
                return;
            }

            Resolution r = mResolutions[choice];
            Debug.Log ("Resolution: " + r.ToString());
            GameSceneManager.GetDisplay().SetResolution(r.width, r.height, r.refreshRate);
        }
		#endregion

		private void OnControlsClick ()
        {
            GameSceneManager.AddScene(GetScene<ControlOptionsScene>());
        }

		private void OnTutorialClick()
		{
            BackgroundScene bg = GetScene<BackgroundScene>();
            bg.SetSpriteBackground("aquacity", 1920, 1920);
            // Loads the background and the tutorial together, using a black color and 1-second and
            // 0.5-second timings.
            LoadingScene.LoadScene(GameSceneManager, false, 1f, 0.5f, Color.black, new GameScene[] { bg, GetScene<TutorialScene>() });
        }
	}
}
