/*
 * Checks that a byte array begins with an HDR static metadata block header, then returns its
 * leading bytes.
 */
namespace BRIVIRIO.IDKEDID
{
    /// <summary>
    /// HDR Meta-Data Block Data
    /// ref CTA 861-G
    /// </summary>
    internal static class HDRStaticMetadataDataBlockExtracter
    {

        public static byte[] Extract(byte[] hdrStaticMetadataBlock)
        {
            // A header that fails the check raises KeyNotFoundException instead of returning an
            // empty array.
            if (!ValidateStartIndex(hdrStaticMetadataBlock))
            {
                throw new KeyNotFoundException();
            }

            // bytes -> 2 ~ 7
            return hdrStaticMetadataBlock
                    .Take(7)
                    .ToArray();
        }

        /// <summary>
        /// Passes only when bits 5 and 6 of the first byte are both set and the second byte equals
        /// 0x06.
        /// </summary>
        private static bool ValidateStartIndex(byte[] hdrStaticMetadataBlock)
        {
            if ((hdrStaticMetadataBlock[0] & 0x60) != 0x60)
            {
                return false;
            }
            if (hdrStaticMetadataBlock[1] != 0x06)
            {
                return false;
            }
            return true;
        }
    }
}
