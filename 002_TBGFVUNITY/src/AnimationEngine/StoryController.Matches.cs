using System;
using System.Linq;
using UnityEngine;
using TBGFV.GameCharacters;
using TBGFV_UNITY.Mono;
using TBGFV_UNITY.Mono.Graphics.Scene;

namespace AnimationEngine
{
    public partial class StoryController
    {
        /// <summary>
        /// Moves the story on: after a win the beaten opponent leaves the pool, and once the pool
        /// is empty the player's ending follows. Otherwise the next match is played against the
        /// opponent at the head of the pool, so a retry meets the same one: the pre-match
        /// dialogue over the versus screen, then the match against the computer. The pool is
        /// shuffled once per story, and shuffleState keeps its order.
        /// </summary>
        private void AdvanceStory(bool won)
        {
            if (won)
            {
                RemoveCharacterAt(0);
            }

            CharacterName player = (CharacterName)Enum.Parse(typeof(CharacterName), playerName);
            if (characters.Count == 0)
            {
                Debug.Log("Story complete: " + player);
                LoadingScene.LoadScene(sceneManager, true, GameScene.GetScene<StoryEndingScene>().SetCharacter(player));
                return;
            }

            if (shuffleState == String.Empty)
            {
                SetCharacters(characters.OrderBy(c => random.Next()).ToList());
                SetShuffleState(string.Join(",", characters));
            }

            // Removing the player's own character took the counter from 6 to 5, and each win
            // lowers it, so it reads 5 at the first match and 0 at the last.
            StoryStep step = (StoryStep)(5 - remainingCount);
            CharacterName opponent = (CharacterName)Enum.Parse(typeof(CharacterName), characters[0].ToString());
            Debug.Log("Story " + step + ": " + player + " vs " + opponent);

            MatchEntry[] entries = { new MatchEntry(new MatchEntryInfo(player.ToString())), new MatchEntry(new MatchEntryInfo(opponent.ToString())) };
            SceneController.GetInstance().SetResultWatcher(OnMatchResult);
            VersusScene versusScene = GameScene.GetScene<VersusScene>().Setup(entries,
                GameScene.GetScene<GameplayScene>().SetPlayerCount(1).SetComputer(new ComputerPlayer((int)step)),
                GameScene.GetScene<ReadyGoPopup>().Show());
            versusScene.ReadyToProceed = true;
            // The dialogue covers the versus screen, which starts loading the match once it ends.
            LoadingScene.LoadScene(sceneManager, true, versusScene, GameScene.GetScene<PrematchDialogueScene>().Setup(player, opponent));
        }

        /// <summary>
        /// The result screen's answer: a win goes on to the next opponent whichever button was
        /// pressed; a loss offers Retry or, with Continue, the main menu.
        /// </summary>
        private void OnMatchResult(bool retry)
        {
            if (SceneController.GetInstance().GetLastResult().Winner == 0)
            {
                AdvanceStory(true);
            }
            else
            {
                RetryOrExit(retry);
            }
        }
    }
}
