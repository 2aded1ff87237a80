using BRIVIRIO.EDID.Application;

namespace EDIDBasicApp;

internal class ResolutionApplier
{
    /// <summary>
    /// Swaps between paired codes by the 4:2:0 flag: 25 and 24, 22 and 21. Turning 4:2:0 on moves
    /// 25 to 24; turning it off moves 24 to 25. Other codes are returned as is.
    /// </summary>
    public static byte ApplyOfColorapace(byte resolution, ColorspaceDto colorspace)
    {
        if (resolution == 25 && colorspace.IsYCbCr420)
            return 24;

        if (resolution == 24 && !colorspace.IsYCbCr420)
            return 25;

        if (resolution == 22 && colorspace.IsYCbCr420)
            return 21;

        if (resolution == 21 && !colorspace.IsYCbCr420)
            return 22;

        return resolution;
    }
}
