namespace TBGFV.GameEngine.Input
{
    /// <summary>
    /// One local player's intent for the current frame, read by the match engine.
    /// </summary>
    public class PlayerInputState
    {
        public bool shiftLeft;
        public bool shiftRight;
        public bool shiftDown;
        public bool turnLeft;
        public bool turnRight;
        public bool useMagic;
        public bool confirmDrop;

        public void CopyFrom(PlayerInputState other)
        {
            shiftLeft = other.shiftLeft;
            shiftRight = other.shiftRight;
            shiftDown = other.shiftDown;
            turnLeft = other.turnLeft;
            turnRight = other.turnRight;
            useMagic = other.useMagic;
            confirmDrop = other.confirmDrop;
        }
    }
}
