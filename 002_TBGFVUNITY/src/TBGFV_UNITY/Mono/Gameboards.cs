/*
 * Turns the match players' state into text on screen. Create makes a root object under the given
 * parent with one board per player, each holding a HUD and a grid TextMesh, and fills them with a
 * first Sync. Later Sync calls only rewrite those texts, reusing one StringBuilder. Release
 * destroys the root with everything under it.
 */
using System.Text;
using UnityEngine;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// The players' boards in a match: for each player a line with HP, magic and cleared rows, and
    /// the board drawn as text ('#' filled, '.' empty), player one on the left.
    /// </summary>
    public class Gameboards
    {
        private readonly Transform mParent;
        private GameObject mRoot;
        private TextMesh[] mHuds;
        private TextMesh[] mGrids;
        private readonly StringBuilder mBuilder = new StringBuilder();

        public Gameboards(Transform parent)
        {
            mParent = parent;
        }

        /// <summary>
        /// attributes.Count() fixes the number of boards here; later Sync calls index their
        /// attributes by these boards, so those must hold at least as many players.
        /// </summary>
        internal void Create(PlayerAttributes attributes, bool visible)
        {
            mRoot = new GameObject("Gameboards");
            mRoot.transform.SetParent(mParent, false);
            mRoot.SetActive(visible);
            mHuds = new TextMesh[attributes.Count()];
            mGrids = new TextMesh[attributes.Count()];
            for (int i = 0; i < mHuds.Length; i++)
            {
                GameObject board = new GameObject("Board" + (i + 1));
                board.transform.SetParent(mRoot.transform, false);
                // Player index 0 sits 5 units left of the root, every other index 5 units right.
                board.transform.localPosition = new Vector3(i == 0 ? -5f : 5f, 0f, 0f);
                mHuds[i] = AddText(board.transform, "Hud");
                mGrids[i] = AddText(board.transform, "Grid");
            }
            Sync(attributes);
        }

        private static TextMesh AddText(Transform parent, string name)
        {
            GameObject text = new GameObject(name);
            text.transform.SetParent(parent, false);
            return text.AddComponent<TextMesh>();
        }

        /// <summary>
        /// Does nothing until the boards are created.
        /// </summary>
        internal void Sync(PlayerAttributes attributes)
        {
            if (mHuds == null)
            {
                return;
            }
            for (int i = 0; i < mHuds.Length; i++)
            {
                MatchPlayer player = attributes.Get(i);
                mHuds[i].text = "P" + (i + 1) + " " + player.GetCharacter() + "  HP " + player.GetHp() + "  Magic " + player.GetMagic() + "  Rows " + player.GetRowsCleared();
                // Clears the shared builder so each player's grid starts empty.
                mBuilder.Length = 0;
                // Rows are written from the top row down to y = 0, so y = 0 is the last text line;
                // with Width 3 and Height 2 and only cells (0,0) and (1,0) filled, the text is the
                // line "..." above the line "##.".
                for (int y = MatchPlayer.Height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < MatchPlayer.Width; x++)
                    {
                        mBuilder.Append(player.IsFilled(x, y) ? '#' : '.');
                    }
                    // The newline goes only between rows, so the text has no trailing empty line.
                    if (y > 0)
                    {
                        mBuilder.Append('\n');
                    }
                }
                mGrids[i].text = mBuilder.ToString();
            }
        }

        internal void Release()
        {
            if (mRoot != null)
            {
                Object.Destroy(mRoot);
            }
        }
    }

    /// <summary>
    /// The players of the running match, as the boards show them.
    /// </summary>
    public class PlayerAttributes
    {
        /// <summary>
        /// Keeps the caller's array itself, so Get returns the current player objects.
        /// </summary>
        private readonly MatchPlayer[] mPlayers;

        public PlayerAttributes(MatchPlayer[] players)
        {
            mPlayers = players;
        }

        public int Count()
        {
            return mPlayers.Length;
        }

        public MatchPlayer Get(int player)
        {
            return mPlayers[player];
        }
    }
}
