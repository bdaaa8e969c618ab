using UnityEngine;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The large rank number, in the Text on its object. It shows one rank and, when told, turns
    /// to another after some seconds of UpdateDisplay calls.
    /// </summary>
    public class RankDisplay : MonoBehaviour
    {
        private int from;
        private int to;
        private float changeAfter;
        private float elapsed;

        public void Show(int from, int to, float changeAfter)
        {
            this.from = from;
            this.to = to;
            this.changeAfter = changeAfter;
            elapsed = 0f;
            Refresh();
        }

        public void Move(Vector2 delta)
        {
            transform.localPosition += new Vector3(delta.x, delta.y, 0f);
        }

        public void UpdateDisplay()
        {
            elapsed += Time.deltaTime;
            Refresh();
        }

        private void Refresh()
        {
            GetComponent<Text>().text = "Rank " + (elapsed >= changeAfter ? to : from);
        }
    }
}
