/*
 * Builds the options screen from a prefab inside a scroll window, filling its sliders, toggles and
 * resolution list from the current options before any listener is attached. The options button
 * either goes back to the scene beneath this one or reloads the main menu. Leaving the screen
 * writes the options out only when mSave is set.
 */
using System.Collections.Generic;
using TBGFV_UNITY.Mono.Serialized.DataModel;
using UnityEngine;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class MainOptionsScene
    {
        /// <summary>
        /// Clones "MainOptionsUI" into a scroll window and shows the stored options on its controls
        /// before listening to them, so showing them is not a change.
        /// </summary>
        public override void Load()
        {
            mOptions = GameOptions.Current;
            mOptionsWindowController = AnimationEngine.UiHelpers.CreateScrollWindow(GameSceneManager.Loading, GameSceneManager.MainCanvas.transform);
            mElement = GameSceneManager.Loading.ClonePrefab(null, "MainOptionsUI");
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // window instead of keeping its world placement.
            mElement.transform.SetParent(mOptionsWindowController.GetWindow(), false);
            Transform ui = mElement.transform;

            // Find resolves names relative to the cloned prefab and returns null for a missing
            // child, so the GetComponent call would then throw; the prefab must contain every name
            // used here.
            volumeSlider = ui.Find("MasterVolume").GetComponent<Scrollbar>();
            musicSlider = ui.Find("MusicVolume").GetComponent<Scrollbar>();
            sfxSlider = ui.Find("SFXVolume").GetComponent<Scrollbar>();
            masterVolumeText = ui.Find("MasterVolume/Value").GetComponent<Text>();
            musicVolumeText = ui.Find("MusicVolume/Value").GetComponent<Text>();
            sfxVolumeText = ui.Find("SFXVolume/Value").GetComponent<Text>();
            pieceShadowToggle = ui.Find("PieceShadow").GetComponent<Toggle>();
            resolutionDropdown = ui.Find("Resolution").GetComponent<Dropdown>();
            // Kept in a local because nothing but its value-changed listener needs it later.
            Toggle fullscreenToggle = ui.Find("Fullscreen").GetComponent<Toggle>();
            controlsButton = ui.Find("Controls").GetComponent<Button>();
            tutorialButton = ui.Find("Tutorial").GetComponent<Button>();
            optionsButton = ui.Find("Options").GetComponent<Button>();
            mFirstSelected = volumeSlider.gameObject;

            volumeSlider.value = mOptions.MasterVolume;
            musicSlider.value = mOptions.MusicVolume;
            sfxSlider.value = mOptions.SFXVolume;
            // The stored 0 to 1 volume is shown as a whole percentage; the cast truncates, so
            // 0.755 becomes 75.5 and then "75".
            masterVolumeText.text = ((int)(mOptions.MasterVolume * 100)).ToString();
            musicVolumeText.text = ((int)(mOptions.MusicVolume * 100)).ToString();
            sfxVolumeText.text = ((int)(mOptions.SFXVolume * 100)).ToString();
            // The toggle means shadows are on, so it shows the inverse of the stored disable flag.
            pieceShadowToggle.isOn = !mOptions.DisablePieceShadow;
            fullscreenToggle.isOn = mOptions.UseFullScreen;

            // The dropdown entries are added in this list's order, so each position in the
            // dropdown is the same position in mResolutions.
            mResolutions = new List<Resolution>(Screen.resolutions);
            List<string> choices = new List<string>();
            foreach (Resolution r in mResolutions)
            {
                // Screen.resolutions can list one size at several refresh rates, which then appear
                // as identical entries.
                choices.Add(r.width + " x " + r.height);
            }
            resolutionDropdown.AddOptions(choices);
            // FindIndex takes the first entry matching the current size and returns -1 when no
            // entry matches.
            resolutionDropdown.value = mResolutions.FindIndex(r => r.width == Screen.width && r.height == Screen.height);

            volumeSlider.onValueChanged.AddListener(OnVolumeSliderValueChanged);
            musicSlider.onValueChanged.AddListener(OnMusicSliderValueChanged);
            sfxSlider.onValueChanged.AddListener(OnSoundSliderValueChanged);
            pieceShadowToggle.onValueChanged.AddListener(OnPieceShadowToggleValueChanged);
            fullscreenToggle.onValueChanged.AddListener(OnFullscreenToggleValueChanged);
            resolutionDropdown.onValueChanged.AddListener(OnResolutionValueChanged);
            controlsButton.onClick.AddListener(OnControlsClick);
            tutorialButton.onClick.AddListener(OnTutorialClick);
            optionsButton.onClick.AddListener(OnOptionsClick);
        }

        /// <summary>
        /// The options button, where Back puts the selection, leaves the screen: back to the screen it
        /// was pushed over (the pause screen), or to the main menu it replaced.
        /// </summary>
        private void OnOptionsClick()
        {
            GameScene[] scenes = GameSceneManager.GetScenes();
            // The second-to-last scene is the one below this one. For example, with Background,
            // Gameplay, Pause, Options, it is Pause, so exiting returns there. With Background,
            // Options, the main menu is loaded instead.
            if (scenes.Length > 1 && !(scenes[scenes.Length - 2] is BackgroundScene))
            {
                ExitScene();
            }
            else
            {
                // LoadingScene keeps the background, tells the other scenes to exit and adds the
                // menu; true shows the loading indicator meanwhile.
                LoadingScene.LoadScene(GameSceneManager, true, GetScene<MainMenuScene>().SetVisible(true));
            }
        }

        /// <summary>
        /// Saves the options when the screen closes, if anything changed.
        /// </summary>
        public override void OnExit()
        {
            // Nothing is written when no change set mSave.
            if (mSave)
            {
                mOptions.Save();
            }
        }
    }
}
