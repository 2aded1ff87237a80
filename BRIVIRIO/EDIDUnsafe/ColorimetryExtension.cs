/*
 * Converts a Colorimetry flag set to two bytes and back, one bit per flag: the first byte holds
 * the eight BT.2020, op and xvYCC flags from bit 7 down to bit 0, and the second holds DCI_P3 in
 * bit 7 and MD3 to MD0 in bits 3 to 0.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    public static class ColorimetryExtension
    {
        public static byte[] ToBytes(this Colorimetry colorimetry)
        {
            // Bits 6 to 4 of the second byte are never set. Example: BT2020RGB with MD0 gives
            // {0x80, 0x01}.
            byte[] bytes = new byte[2];
            if ((colorimetry & Colorimetry.BT2020RGB) != 0) { bytes[0] += 128; }
            if ((colorimetry & Colorimetry.BT2020YCC) != 0) { bytes[0] += 64; }
            if ((colorimetry & Colorimetry.BT2020cYCC) != 0) { bytes[0] += 32; }
            if ((colorimetry & Colorimetry.opRGB) != 0) { bytes[0] += 16; }
            if ((colorimetry & Colorimetry.op601) != 0) { bytes[0] += 8; }
            if ((colorimetry & Colorimetry.sYCC601) != 0) { bytes[0] += 4; }
            if ((colorimetry & Colorimetry.xvYCC709) != 0) { bytes[0] += 2; }
            if ((colorimetry & Colorimetry.xvYCC601) != 0) { bytes[0] += 1; }

            if ((colorimetry & Colorimetry.DCI_P3) != 0) { bytes[1] += 128; }
            if ((colorimetry & Colorimetry.MD3) != 0) { bytes[1] += 8; }
            if ((colorimetry & Colorimetry.MD2) != 0) { bytes[1] += 4; }
            if ((colorimetry & Colorimetry.MD1) != 0) { bytes[1] += 2; }
            if ((colorimetry & Colorimetry.MD0) != 0) { bytes[1] += 1; }
            return bytes;
        }

        /// <summary>
        /// Reads the flag bytes at indices 2 and 3, not 0 and 1, so the input must carry two
        /// leading bytes ahead of the pair ToBytes produces and be at least four bytes long.
        /// </summary>
        public static Colorimetry Create(byte[] bytes)
        {
            Colorimetry colorimetry = Colorimetry.None;
            if ((bytes[2] & 128) != 0) { colorimetry |= Colorimetry.BT2020RGB; }
            if ((bytes[2] & 64) != 0) { colorimetry |= Colorimetry.BT2020YCC; }
            if ((bytes[2] & 32) != 0) { colorimetry |= Colorimetry.BT2020cYCC; }
            if ((bytes[2] & 16) != 0) { colorimetry |= Colorimetry.opRGB; }
            if ((bytes[2] & 8) != 0) { colorimetry |= Colorimetry.op601; }
            if ((bytes[2] & 4) != 0) { colorimetry |= Colorimetry.sYCC601; }
            if ((bytes[2] & 2) != 0) { colorimetry |= Colorimetry.xvYCC709; }
            if ((bytes[2] & 1) != 0) { colorimetry |= Colorimetry.xvYCC601; }

            if ((bytes[3] & 128) != 0) { colorimetry |= Colorimetry.DCI_P3; }
            if ((bytes[3] & 8) != 0) { colorimetry |= Colorimetry.MD3; }
            if ((bytes[3] & 4) != 0) { colorimetry |= Colorimetry.MD2; }
            if ((bytes[3] & 2) != 0) { colorimetry |= Colorimetry.MD1; }
            if ((bytes[3] & 1) != 0) { colorimetry |= Colorimetry.MD0; }

            return colorimetry;
        }
    }
}
