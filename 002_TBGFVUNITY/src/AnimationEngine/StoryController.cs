/*
 * Runs the single-player story mode as a lazily created singleton. StartStory resets the story
 * state and fills the character pool with every Characters value. It then opens a one-player
 * CharacterSelectScene whose callback is OnCharacterSelected. The first pick is removed from the
 * pool, and each pick advances the story. RetryOrExit either reopens selection while a pick is
 * pending, advances again, or hides the HUD and returns to the main menu. Pool changes go through
 * SetCharacters, which runs the OnCharactersChanged hook. SetSceneManager must be called before
 * StartStory.
 */
using System;
using UnityEngine;
using TBGFV.GameCharacters;
using System.Linq;
using System.Collections.Generic;
using TBGFV_UNITY.Mono.Graphics.Scene;

namespace AnimationEngine
{
    public partial class StoryController
    {
        //------------PRIVATE ENUMS--------------------------
        private enum StoryStep
        {
            Step0, Step1, Step2, Step3, Step4, Step5
        }

        //------------PRIVATE STATIC FIELDS------------------
        private const string StoryFileName = "story.dat";
        private static StoryController instance;
        private System.Random random;
        //-------------------INSTANCE FIELDS-------------------
        private bool isFirstSelection, selectionPending;
        private int remainingCount;
        private bool selectionEnabled;
        private string playerName;
        private List<Characters> characters;
        private string shuffleState;
        private SceneManager sceneManager;

        //------------------CONSTRUCTOR METHODS---------------
        private StoryController()
        {
            //------------STATE MANAGEMENT-------------------
            if (instance != null)
            {
                throw new Exception("Error: Instantiation Failed, Singleton Already Instantiated");
            }

            //-------------------
            remainingCount = 0;
            random = new System.Random();
        }

        public static StoryController GetInstance()
        {
            if (instance == null)
            {
                instance = new StoryController();
            }

            return instance;
        }
        public void SetSceneManager(SceneManager manager)
        {
            sceneManager = manager;
        }
        //---------------PRIVATE METHODS---------------
        public void StartStory()
        {
            // These resets let StartStory be called again after an earlier run without carrying
            // over the previous name or shuffle state.
            isFirstSelection = true; 
            playerName = String.Empty;
            shuffleState = String.Empty;

            // Enum.GetValues lists every member, ordered by underlying value. ToList gives a new
            // mutable list that later removals change in place.
            var allCharacters = Enum.GetValues(typeof(Characters)).Cast<Characters>().ToList();
            SetCharacters(allCharacters);
            // Every successful removal lowers this count by one.
            SetRemainingCount(6);

            SetSelectionEnabled(true);

            var selectScene = GameScene.GetScene<CharacterSelectScene>();
            selectScene.SetSceneManager(sceneManager);
            selectScene.Configure(1, 0, false, OnCharacterSelected);
            LoadingScene.LoadScene(sceneManager, true, selectScene);
        }
        private bool OnCharacterSelected(string name, int playerIndex)
        {
            SetPlayerName(name);
            if (isFirstSelection)
            {
                // Only the first pick is removed from the pool. Later picks change the player name
                // only.
                RemoveCharacter(playerName);
                isFirstSelection = false;
            }

            // The callback always returns true, whatever happens in AdvanceStory.
            AdvanceStory(false);
            return true;
        }

        private void RetryOrExit(bool retry = true)
        {
            // The pending check comes first. A retry with a pick outstanding reopens selection, a
            // retry without one advances the story, and retry false exits.
            if (selectionPending && retry)
            {
                var selectScene = GameScene.GetScene<CharacterSelectScene>();
                selectScene.SetSceneManager(sceneManager);
                selectScene.Configure(1, 0, false, OnCharacterSelected);
                LoadingScene.LoadScene(sceneManager, true, selectScene);
            }
            else if (retry)
            {
                AdvanceStory(false);
            }
            else
            {
                // The HUD is hidden only when it is visible, before the main menu loads.
                if (HudPanel.GetInstance().IsVisible())
                {
                    HudPanel.GetInstance().Hide();
                }

                LoadingScene.LoadScene(sceneManager, true, GameScene.GetScene<MainMenuScene>());
            }
        }
        //------------------PRIVATE CHARACTERS METHODS----------------
        private void RemoveCharacterAt(int index)
        {
            // RemoveAt throws ArgumentOutOfRangeException for an index outside the list. Passing
            // the same list to SetCharacters still runs the change hook.
            characters.RemoveAt(index);
            SetRemainingCount(remainingCount - 1);
            SetCharacters(characters);
        }
        private void RemoveCharacter(string name)
        {
            // Enum.Parse is case-sensitive and throws ArgumentException for a name that matches no
            // member. A name already removed makes Remove return false, so the count is unchanged.
            if (characters.Remove((Characters)Enum.Parse(typeof(Characters), name)))
            {
                SetRemainingCount(remainingCount - 1);
                SetCharacters(characters);
            }
        }
        private List<Characters> GetCharacters()
        {
            return characters;
        }

        private void SetCharacters(List<Characters> list)
        {
            characters = list;
            OnCharactersChanged();
        }


        private int GetRemainingCount()
        {
            return remainingCount;
        }

        private void SetRemainingCount(int count)
        {
            remainingCount = count;
        }
        private string GetShuffleState()
        {
            return shuffleState;
        }
        private void SetShuffleState(string state)
        {
            shuffleState = state;
        }

        //-------------------PUBLIC METHODS---------------
        public string GetPlayerName()
        {
            return playerName;
        }
        public void SetPlayerName(string name)
        {
            playerName = name;
        }

        public bool IsSelectionEnabled()
        {
            return selectionEnabled;
        }

        public void SetSelectionEnabled(bool enabled)
        {
            selectionEnabled = enabled;
        }
        
        private void OnCharactersChanged()
        {
        }

        private void F()
        {

        }

    }

}
