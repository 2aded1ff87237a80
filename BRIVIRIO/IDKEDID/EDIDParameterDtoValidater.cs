/*
 * Runs the extractors that parameter extraction depends on, reading color depth only for HDMI.
 * Only KeyNotFoundException becomes false. Any other exception still propagates to the caller.
 */
namespace BRIVIRIO.IDKEDID
{
    public class EDIDParameterDtoValidater
    {
        private ResolutionExtractor ResolutionExtractor { get; set; } = new ResolutionExtractor();

        public bool Validate(byte[] edid)
        {
            try
            {
                var hdmi_mode = HdmiModeExtracter.Extract(edid);
                var v_freq = VerticalFrequencyExtracter.Extract(edid);
                ResolutionExtractor.Extract(edid, hdmi_mode, v_freq);
                if (hdmi_mode == CONST.EDID_HDMI_MODE_HDMI) ColorDepthExtracter.Extract(edid);
                return true;
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }
    }
}
