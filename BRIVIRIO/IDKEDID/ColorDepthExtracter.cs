/*
 * Finds the vendor-specific block in the bytes from offset 126 onward and maps its byte 6 to a
 * color depth. A missing block or an unmapped value raises KeyNotFoundException.
 */
namespace BRIVIRIO.IDKEDID
{
    internal static class ColorDepthExtracter
    {
        public static byte Extract(byte[] edid)
        {
            var vendorSpecificBlock14 = VendorSpecificBlock14Extracter.Extract(edid.Skip(126).ToArray());
            // Zero means 8-bit. Bit 0x10 is tested before 0x20, so a byte with both bits set, such
            // as 0x30, reports 10-bit.
            if (vendorSpecificBlock14[6] == 0) return EdidColorDepth.DEPTH_8BIT;
            else if ((vendorSpecificBlock14[6] & 0x10) == 0x10) return EdidColorDepth.DEPTH_10BIT;
            else if ((vendorSpecificBlock14[6] & 0x20) == 0x20) return EdidColorDepth.DEPTH_12BIT;
            else throw new KeyNotFoundException();
        }
    }
}
