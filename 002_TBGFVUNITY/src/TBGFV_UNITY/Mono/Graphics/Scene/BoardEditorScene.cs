/*
 * A scene that adds the "ui-bundle" and "effects-bundle" names on Awake. Its Exit, MyUpdate and
 * ResetDebugGame have empty bodies. RedrawDebugTiles calls Redraw on each SelectionGrid in
 * _debugTiles.
 */
using TBGFV.DataModel;
using UnityEngine;
using Audio;

namespace TBGFV_UNITY.Mono.Graphics.Scene {
    public class BoardEditorScene:GameScene {
        private SelectionGrid[] _debugTiles;

        /// <summary>
        /// This works out to 3 * 50 + 40 = 190.
        /// </summary>
        private const float LayoutOffset = 3 * 50 + 40;
        private Vector2 _startingPosition;
        private Vector2[] _charLoc;

        private void Awake() {
            mBundleNames.Add("ui-bundle");
            mBundleNames.Add("effects-bundle");
        }

        private void ResetDebugGame() {
        }

        public override void Exit()
        {
        }

        private void RedrawDebugTiles() {
            for(var i = 0;i<_debugTiles.Length;i++) {
                _debugTiles[i].Redraw();
            }
        }

        public override void MyUpdate(bool otherScreenHasFocus,bool coveredByOtherScreen)
        {
        }
    }
}
