/*
 * Reports HDMI when there is a second block whose first byte is 2, otherwise DVI.
 */
namespace BRIVIRIO.IDKEDID
{
    internal static class HdmiModeExtracter
    {
        public static byte Extract(byte[] edid)
        {
            return edid.Length > 128 && edid[128] == 2 ? CONST.EDID_HDMI_MODE_HDMI : CONST.EDID_HDMI_MODE_DVI;
        }
    }
}
