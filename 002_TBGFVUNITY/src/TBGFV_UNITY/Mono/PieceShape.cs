namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// One shape of the piece set, read from its tetrad prefab: cell offsets in board cells around
    /// the cell the piece turns on, y up.
    /// </summary>
    public class PieceShape
    {
        public readonly string Name;
        public readonly int[] X;
        public readonly int[] Y;

        public PieceShape(string name, int[] x, int[] y)
        {
            Name = name;
            X = x;
            Y = y;
        }
    }
}
