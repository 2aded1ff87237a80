namespace BRIVIRIO.IDKEDID
{
    internal static class AudioBlocksExtracter
    {
        /// <summary>
        /// Reads short audio descriptors, 3 bytes each, after a header whose low 5 bits give the
        /// payload length; for length 6, descriptors start at 1 and 4.
        /// </summary>
        public static Dictionary<int, byte[]> Extract(byte[] ctaBlock)
        {
            var dic = new Dictionary<int, byte[]>() {
                { 0, null},
                { 2, null},
                { 1, null},
                { 3, null},
                { 6, null},
                { 4, null},
                { 5, null},
            };

            // Only the first byte is checked, so the concatenated blocks must begin with an audio
            // block header or nothing is read; with no audio block nothing is read either.
            if (ctaBlock.Length == 0 || !ValidateStartIndex(ctaBlock, 0))
                return dic;
            var payloadLength = GetPayloadLength(ctaBlock[0]);

            for (var i = 1; i <= payloadLength - 1; i += 3)
            {
                // Masks bits 3 to 6, the format code shifted left by 3; 0x08 is code 1.
                var formatKeyInt = GetKey(ctaBlock[i] & 0x78);
                // A later descriptor of the same format overwrites an earlier one; an unknown
                // format adds key -1.
                dic[formatKeyInt] = ctaBlock.Skip(i).Take(3).ToArray();
            }

            return dic;
        }

        /// <summary>
        /// Short Audio Descriptor
        /// </summary>
        /// <param name="ctaBlock"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        private static bool ValidateStartIndex(byte[] ctaBlock, int i)
        {
            // Short Audio Descriptor
            if ((ctaBlock[i] & 0x20) == 0x20)
                return true;
            return false;
        }

        private static int GetPayloadLength(byte header)
        {
            return header & 0x1F;
        }

        private static int GetKey(int audioFormatCode)
        {
            if (audioFormatCode == 0x08)
                return 0;
            if (audioFormatCode == 0x10)
                return 1;
            if (audioFormatCode == 0x30)
                return 2;
            if (audioFormatCode == 0x50)
                return 3;
            if (audioFormatCode == 0x38)
                return 4;
            if (audioFormatCode == 0x58)
                return 5;
            if (audioFormatCode == 0x60)
                return 6;
            return -1;
        }
    }
}
