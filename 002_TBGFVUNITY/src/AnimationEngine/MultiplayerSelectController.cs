/*
 * Runs the local two-player character selection as a lazily created singleton. ShowCharacterSelect
 * resets the pick counter and sets up the shared CharacterSelectScene with OnCharacterSelected as
 * its callback. It then loads that scene through LoadingScene. Each callback stores the picked
 * character for its player id. When the count reaches zero, the callback starts the match.
 * ContinueOrExit either reopens the selection or returns to the main menu. SetSceneManager must be
 * called before any scene is shown, since every scene load passes sceneManager along.
 */
using System;
using UnityEngine;
using TBGFV.GameCharacters;
using TBGFV_UNITY.Mono.Graphics.Scene;
using TBGFV_UNITY.Mono.Serialized.DataModel;

namespace AnimationEngine
{
    public partial class MultiplayerSelectController
    {
        //------------PRIVATE ENUMS--------------------------
        private enum SelectionStep
        {
            Step0,Step1,Step2,Step3,Step4,Step5
        }
        //---------CONSTANT FIELDS--------------------------
        private const int PlayerCount = 2;

        //------------PRIVATE STATIC FIELDS------------------
        private static MultiplayerSelectController instance;

        //------------PRIVATE FIELDS-------------------------
        private System.Random random;
        private SceneManager sceneManager;
        /// <summary>
        /// These arrays have one slot per player, indexed 0 to PlayerCount - 1, and are allocated
        /// once in the constructor.
        /// </summary>
        private int[] selectedIndices, selectedVariants;
        private string[] selectedCharacters;
        /// <summary>
        /// Counts callbacks, not distinct players. A player id that reports twice still takes the
        /// count down twice.
        /// </summary>
        private int remainingSelections;
        private MultiplayerSelectController()
        {
            //------------STATE MANAGEMENT-------------------
            if (instance != null)
            {
                // The constructor is private and GetInstance only calls it while instance is null,
                // so this guard stops a second instance.
                throw new Exception("Error: Instantiation Failed, Singleton Already Instantiated");
            }

            //---------------INSTANCING-------------------
            random = new System.Random();
            selectedCharacters = new string[PlayerCount];
            selectedIndices = new int[PlayerCount];
            selectedVariants = new int[PlayerCount];
        }

        //--------------PUBLIC STATIC METHODS---------------
        public static MultiplayerSelectController GetInstance()
        {
            if (instance == null)
            {
                // The instance is built on first request and then reused for the rest of the
                // program.
                instance = new MultiplayerSelectController();
            }

            return instance;
        }

        //-------------PUBLIC METHODS--------------------
        public void SetSceneManager(SceneManager manager)
        {
            sceneManager = manager;
        }
        //--------------PUBLIC CHARACTER METHODS---------------
        internal int GetSelectedIndex(int player)
        {
            // A player outside 0 to 1 throws IndexOutOfRangeException.
            return selectedIndices[player];
        }

        internal int GetSelectedVariant(int player)
        {
            return selectedVariants[player];
        }

        //-------------PRIVATE METHODS--------------------
        private void ShowCharacterSelect()
        {
            // The count is reset here so that a retry through ContinueOrExit starts with both
            // picks outstanding again.
            remainingSelections = PlayerCount;
            var selectScene = GameScene.GetScene<CharacterSelectScene>();
            selectScene.SetSceneManager(sceneManager);
            selectScene.Configure(PlayerCount, 0, false, OnCharacterSelected);

            LoadingScene.LoadScene(sceneManager, true, selectScene);
        }

        private bool OnCharacterSelected(string character, int id)
        {
            Debug.Log("Player" + (id + 1) + "Selected:" + character);

            selectedCharacters[id] = character;
            // Example: the first pick takes the count from 2 to 1 and returns false. The second
            // takes it to 0, calls StartMatch and returns true.
            remainingSelections--;

            if (remainingSelections <= 0)
            {
                StartMatch();
                return true;
            }

            return false;
        }

        private void ContinueOrExit(bool retry = true)
        {
            // retry true sends both players back to selection. false loads the main menu scene
            // instead.
            if (retry)
            {
                ShowCharacterSelect();
            }
            else
            {
                LoadingScene.LoadScene(sceneManager, true, GameScene.GetScene<MainMenuScene>());
            }
        }

    }
}
