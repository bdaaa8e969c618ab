namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// One side of a versus match; its lower-cased name plus "-bundle" is its asset bundle.
    /// </summary>
    public class MatchEntry
    {
        private MatchEntryInfo mInfo;

        public MatchEntry(MatchEntryInfo info)
        {
            mInfo = info;
        }

        public MatchEntryInfo GetInfo()
        {
            return mInfo;
        }
    }

    public class MatchEntryInfo
    {
        private string mName;

        public MatchEntryInfo(string name)
        {
            mName = name;
        }

        public string GetName()
        {
            return mName;
        }
    }
}
