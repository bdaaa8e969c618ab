/*
 * A Unity asset that lists a named pack's graphics, sound effect names and songs, and can be
 * marked permanent.
 */
using System;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Serialized.DataModel
{
    public class ContentPack : ScriptableObject
    {
        public string Name;
        public GraphicPack[] Package = new GraphicPack[0];
        public string[] SoundEffects = new string[0];
        public SongEntry[] Songs = new SongEntry[0];
        /// <summary>
        /// Not saved with the asset, so each load starts it at false.
        /// </summary>
        [NonSerialized]
        public bool MarkedForUnload;
        public bool Permanent;
    }
}
