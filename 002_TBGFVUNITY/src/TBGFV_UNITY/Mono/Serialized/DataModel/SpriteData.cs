using System;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Serialized.DataModel
{
    /// <summary>
    /// A sprite sheet: as bundle metadata it names its assets; once created it holds the frames,
    /// the material and the optional animator controller.
    /// </summary>
    [Serializable]
    public class SpriteData
    {
        public string Name;
        /// <summary> Key for LoadingManager.GetMaterial </summary>
        public string Material;
        /// <summary> Bundle asset path of the animator controller; empty for none </summary>
        public string AnimatorPath;
        /// <summary> Bundle asset path of the sprite sheet </summary>
        public string Path;

        [NonSerialized]
        public Sprite[] Sprites;
        [NonSerialized]
        public Material RenderMaterial;
        [NonSerialized]
        public RuntimeAnimatorController AnimatorController;

        public SpriteData()
        {
        }

        public SpriteData(string id)
        {
            Name = id;
        }

        public SpriteData Initialize(Sprite[] frames, Material material)
        {
            return CreateSprite(frames, material, null);
        }

        public SpriteData CreateSprite(Sprite[] frames, Material material, RuntimeAnimatorController controller)
        {
            Sprites = frames;
            RenderMaterial = material;
            AnimatorController = controller;
            return this;
        }

        public void ClearSpriteObjectRef()
        {
            Sprites = null;
            RenderMaterial = null;
            AnimatorController = null;
        }
    }
}
