namespace TBGFV_UNITY.Mono
{
    public struct LoadTask
    {
        /// <summary> The name of the resource to load </summary>
        public string FilePath;
        public float Progress;
        /// <summary>
        /// A new task always starts at zero progress.
        /// </summary>
        public LoadTask(string name)
        {
            this.FilePath = name;
            Progress = 0F;
        }

    }
}
