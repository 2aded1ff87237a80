/*
 * Scans for a vendor-specific block header followed by the bytes 03 0C 00, then returns that
 * header plus the payload length it encodes.
 */
namespace BRIVIRIO.IDKEDID
{
    internal static class VendorSpecificBlock14Extracter
    {
        public static byte[] Extract(byte[] ctaBlock)
        {
            // The upper bound keeps i + 3 inside the array for the three bytes read after the
            // header.
            for (var i = 4; i <= ctaBlock.Length - 4; i++)
            {
                if (ValidateStartIndex(ctaBlock, i, out var length))
                {
                    return ctaBlock
                        .Skip(i).Take(length + 1)
                        .ToArray();
                }
            }
            throw new KeyNotFoundException();
        }

        private static bool ValidateStartIndex(byte[] ctaBlock, int i, out int length)
        {
            length = 0;
            if ((ctaBlock[i] & 0x60) != 0x60)
            {
                return false;
            }
            if (ctaBlock[i + 1] == 0x03 &&
                ctaBlock[i + 2] == 0x0C &&
                ctaBlock[i + 3] == 0x00)
            {
                // The low five bits give the payload length. For example, header 0x67 gives 7, and
                // 8 bytes are returned.
                length = ctaBlock[i] & 0x1F;
                return true;
            }
            return false;
        }
    }
}
