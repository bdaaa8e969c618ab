using UnityEngine;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class RankUpScene
    {
        /// <summary>
        /// A dark window with the congratulations, and the rank number turning from the rank
        /// before to the one above it once the window's tween time has passed.
        /// </summary>
        public override void Load()
        {
            window = GameSceneManager.Loading.ClonePrefab(null, "TextWindowUI").GetComponent<BlankWindowController>();
            window.transform.SetParent(GameSceneManager.MainCanvas.transform, false);
            window.gameObject.GetComponentInChildren<Text>().text = title + "\n" + rankedUpText;
            window.GetBackground().color = new Color(0f, 0f, 0f, darkCoverAlpha);
            window.SetWindowPos(new Vector2(windowOffsetX, windowOffsetY));

            GameObject number = new GameObject("RankNumber");
            number.transform.SetParent(window.transform, false);
            number.transform.localPosition = new Vector3(textOffsetX, textOffsetY, 0f);
            number.AddComponent<Text>();
            bigNumberText = number.AddComponent<RankDisplay>();
            bigNumberText.Show(numBeforeDebug, numBeforeDebug + selectChangeOffset, tweenSecTotal);
            Debug.Log("Rank up: " + numBeforeDebug + " -> " + (numBeforeDebug + selectChangeOffset));
            initialized = true;
        }

        /// <summary>
        /// Runs the action given to Initialize, if any, and leaves.
        /// </summary>
        protected override void OnProceed()
        {
            if (action != null)
            {
                action();
            }
            base.OnProceed();
        }
    }
}
