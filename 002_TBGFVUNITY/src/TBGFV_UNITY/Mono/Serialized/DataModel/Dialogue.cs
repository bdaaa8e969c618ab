using System;

namespace TBGFV_UNITY.Mono.Serialized.DataModel
{
    /// <summary>
    /// One line of a conversation. The reactions are the face frames shown while it is on screen.
    /// </summary>
    [Serializable]
    public class Dialogue
    {
        public bool ProtagonistSpeaking;
        public string Text;
        public int ProtagonistReaction;
        public int AntagonistReaction;
    }
}
