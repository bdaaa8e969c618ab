using System;
using TBGFV.GameCharacters;
using TBGFV_UNITY.Mono;
using TBGFV_UNITY.Mono.Graphics.Scene;

namespace AnimationEngine
{
    public partial class MultiplayerSelectController
    {
        /// <summary>
        /// Starts two-player mode with both players picking a character.
        /// </summary>
        public void Open()
        {
            ShowCharacterSelect();
        }

        /// <summary>
        /// Runs once both players have picked: the versus screen loads both characters and then
        /// hands over to the match and its READY ... GO intro. The result screen's answer comes
        /// back to ContinueOrExit. A character picked by both players is variant 1 for player two.
        /// </summary>
        private void StartMatch()
        {
            MatchEntry[] entries = new MatchEntry[PlayerCount];
            for (int i = 0; i < PlayerCount; i++)
            {
                selectedIndices[i] = (int)Enum.Parse(typeof(CharacterName), selectedCharacters[i]);
                selectedVariants[i] = i > 0 && selectedCharacters[i] == selectedCharacters[0] ? 1 : 0;
                entries[i] = new MatchEntry(new MatchEntryInfo(selectedCharacters[i]));
            }
            SceneController.GetInstance().SetResultWatcher(ContinueOrExit);

            VersusScene versusScene = GameScene.GetScene<VersusScene>().Setup(entries,
                GameScene.GetScene<GameplayScene>().SetPlayerCount(PlayerCount), GameScene.GetScene<ReadyGoPopup>().Show());
            // A local match needs no one else's go-ahead.
            versusScene.ReadyToProceed = true;
            LoadingScene.LoadScene(sceneManager, true, versusScene);
        }
    }
}
