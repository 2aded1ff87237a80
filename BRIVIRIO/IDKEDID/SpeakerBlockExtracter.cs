namespace BRIVIRIO.IDKEDID
{
    internal static class SpeakerBlockExtracter
    {
        public static byte[] Extract(byte[] speakerBlock)
        {
            // Returns the first header byte 0x83, plus the next three bytes.
            for (var i = 0; i <= speakerBlock.Length - 1; i++)
            {
                if (ValidateStartIndex(speakerBlock, i))
                {
                    return speakerBlock
                        .Skip(i).Take(4)
                        .ToArray();
                }
            }
            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Speaker Allocation Data Block header (tag 4, length 3)
        /// </summary>
        /// <param name="ctaBlock"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        private static bool ValidateStartIndex(byte[] ctaBlock, int i)
        {
            return ctaBlock[i] == 0x83;
        }
    }
}
