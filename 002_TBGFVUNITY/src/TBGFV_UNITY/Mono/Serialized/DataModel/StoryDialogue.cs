using System;
using TBGFV.GameCharacters;

namespace TBGFV_UNITY.Mono.Serialized.DataModel
{
    /// <summary>
    /// The conversation with one antagonist.
    /// </summary>
    [Serializable]
    public class StoryDialogue
    {
        public CharacterName Antagonist;
        public Dialogue[] Conversation;
    }
}
