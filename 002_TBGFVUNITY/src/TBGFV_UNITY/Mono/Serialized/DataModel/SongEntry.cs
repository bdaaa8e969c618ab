using System;

namespace TBGFV_UNITY.Mono.Serialized.DataModel
{
    /// <summary>
    /// A song: Name is a Songs member name; the paths name Resources prefabs holding an
    /// AudioSource, and an empty LoopPath means the song does not loop.
    /// </summary>
    [Serializable]
    public class SongEntry
    {
        public string Name;
        public string IntroPath;
        public string LoopPath;
    }
}
