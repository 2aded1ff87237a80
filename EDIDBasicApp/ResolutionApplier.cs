/*
 * Switches the two 4096x2160 and 2160p 60 Hz resolution codes between their 4:4:4 and 4:2:0
 * variants to match the colorspace's 4:2:0 flag.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.IDKEDID;

namespace EDIDBasicApp;

internal class ResolutionApplier
{
    public static byte ApplyOfColorspace(byte resolution, ColorspaceDto colorspace)
    {
        // For example, EDID_4096x2160_60_444 with IsYCbCr420 true becomes EDID_4096x2160_60_420.
        // Any code outside these four comes back unchanged.
        if (resolution == EdidResolution.EDID_4096x2160_60_444 && colorspace.IsYCbCr420)
            return EdidResolution.EDID_4096x2160_60_420;

        if (resolution == EdidResolution.EDID_4096x2160_60_420 && !colorspace.IsYCbCr420)
            return EdidResolution.EDID_4096x2160_60_444;

        if (resolution == EdidResolution.EDID_2160p_60_444 && colorspace.IsYCbCr420)
            return EdidResolution.EDID_2160p_60_420;

        if (resolution == EdidResolution.EDID_2160p_60_420 && !colorspace.IsYCbCr420)
            return EdidResolution.EDID_2160p_60_444;

        return resolution;
    }
}
