namespace AnimationEngine
{
    public partial class StoryController
    {
        /// <summary>
        /// Moves the story on to its next match; the story matches are not built yet.
        /// </summary>
        private void AdvanceStory(bool retry)
        {
        }
    }
}
