namespace BRIVIRIO.IDKEDID
{
    internal static class HdmiModeExtracter
    {
        public static byte Extract(byte[] edid)
        {
            // Byte 128 equal to 2 is the CTA extension tag; any other value means no HDMI mode.
            return (byte)(edid.Length > 128 && edid[128] == (byte)2 ? 1 : 0);
        }
    }
}
