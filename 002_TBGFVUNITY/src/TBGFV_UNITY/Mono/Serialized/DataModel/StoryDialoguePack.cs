using TBGFV.GameCharacters;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Serialized.DataModel
{
    /// <summary>
    /// The story texts of one protagonist: a conversation per antagonist and the ending.
    /// </summary>
    public class StoryDialoguePack : ScriptableObject
    {
        public CharacterName Character;
        public StoryDialogue[] Conversations = new StoryDialogue[0];
        public string[] EndingText;

        /// <summary>
        /// Returns null when the pack has no conversation with that antagonist.
        /// </summary>
        public StoryDialogue GetConversation(CharacterName antagonist)
        {
            for (int i = 0; i < Conversations.Length; i++)
            {
                if (Conversations[i].Antagonist == antagonist)
                {
                    return Conversations[i];
                }
            }
            return null;
        }
    }
}
