using System.Collections;
using AnimationEngine;
using TBGFV.GameCharacters;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class PrematchDialogueScene
    {
        private PortraitController mProtagFace;
        private PortraitController mDeutFace;

        /// <summary>
        /// Loads both characters' bundles, which hold the story pack and the faces, before Enter
        /// reads them.
        /// </summary>
        public override void Load()
        {
            LoadBundle(mProtagonist);
            LoadBundle(mAntagonist);
        }

        /// <summary>
        /// Runs the bundle's load to its end at once; a loaded bundle is only kept.
        /// </summary>
        private void LoadBundle(CharacterName character)
        {
            IEnumerator load = GameSceneManager.Loading.LoadBundleAsync(character.ToString().ToLower() + "-bundle");
            while (load.MoveNext())
            {
            }
        }
    }
}
