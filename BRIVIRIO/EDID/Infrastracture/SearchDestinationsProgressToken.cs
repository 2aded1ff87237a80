namespace BRIVIRIO.EDID.Infrastracture
{
    /// <summary>
    /// fisSɂȂ鉟JԒmṼf
    /// </summary>
    /// <remarks>
    /// ̒񓯊A[̑o[Ȃ߁A~ɒĂB
    /// </remarks>
    public class SearchDestinationsProgressToken
    {
        /// <summary>
        /// Jn邱ƂɗpԂ܂B
        /// </summary>
        int MaxCount { get; set; }
        int _Count;
        /// <summary>s񂾐
        int Count { get
            {
                return _Count;
            }
        }
        /// <summary>
        /// (0-1)
        /// </summary>
        public int Percent => MaxCount == 0 ? 0 : Count * 100 / MaxCount;

        /// <summary>
        /// I񂾐ʒm
        /// </summary>
        public void AddCount()
        {
            // Interlocked keeps the count correct when many parallel workers report at once.
            Interlocked.Add(ref _Count, 1);
        }

        /// <summary>
        /// Jn邱ƂɗpO҂させܷB
        /// </summary>
        /// <param name="maxCount">n߂lZbg</param>
        public void SetMax(int maxCount)
        {
            // The count is not reset here, so reusing a token across searches carries over earlier
            // progress.
            MaxCount = maxCount;
        }
    }
}
