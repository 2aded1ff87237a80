namespace BRIVIRIO.EDID.Infrastracture
{
    /// <summary>
    /// The progress of a search: how many of the units or addresses to ask have been asked.
    /// </summary>
    public class SearchDestinationsProgressToken
    {
        int MaxCount { get; set; }
        int _Count;
        int Count { get
            {
                return _Count;
            }
        }
        /// <summary>
        /// The share asked so far, from 0 to 100.
        /// </summary>
        public int Percent => MaxCount == 0 ? 0 : Count * 100 / MaxCount;

        public void AddCount()
        {
            // Interlocked keeps the count correct when many parallel workers report at once.
            Interlocked.Add(ref _Count, 1);
        }

        public void SetMax(int maxCount)
        {
            // The count is not reset here, so reusing a token across searches carries over earlier
            // progress.
            MaxCount = maxCount;
        }
    }
}
