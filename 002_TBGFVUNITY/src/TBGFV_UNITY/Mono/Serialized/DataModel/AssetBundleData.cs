using System;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Serialized.DataModel
{
    /// <summary>
    /// The "&lt;bundle&gt;-meta.asset" describing one asset bundle. Bundle and story-pack
    /// names are lower-case, because LoadingManager looks them up lower-cased.
    /// </summary>
    public class AssetBundleData : ScriptableObject
    {
        [NonSerialized]
        public bool MarkedForUnload;
        public bool Permanent;
        public SpriteData[] SpriteData = new SpriteData[0];
        /// <summary> Clip names under Resources/Sounds/, each a Sounds member name </summary>
        public string[] SoundEffects = new string[0];
        public SongEntry[] Songs = new SongEntry[0];
        /// <summary> Asset path of the bundle's StoryDialoguePack; empty for none </summary>
        public string StoryPack;
        /// <summary> Text prefab names under Resources/Fonts/ </summary>
        public string[] Fonts;
    }
}
