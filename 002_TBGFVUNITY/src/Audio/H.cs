namespace Audio
{
    internal static class H
    {
        /// <summary>
        /// Empties the builder and keeps its capacity.
        /// </summary>
        internal static void A(System.Text.StringBuilder builder)
        {
            builder.Length = 0;
        }
    }
}
