namespace AnimationEngine
{
    public partial class MultiplayerSelectController
    {
        /// <summary>
        /// Starts two-player mode with both players picking a character.
        /// </summary>
        public void Open()
        {
            ShowCharacterSelect();
        }

        /// <summary>
        /// Runs once both players have picked; the match flow after the picks is not built yet.
        /// </summary>
        private void StartMatch()
        {
        }
    }
}
