/*
 * Narrows a colorspace set to what a given resolution code allows and returns a new ColorspaceDto,
 * or the input itself when nothing changes. The constructor arguments are RGB, 4:4:4, 4:2:2 and
 * 4:2:0, in the order the last branch copies them.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.IDKEDID;
using System.Collections.ObjectModel;
using System.Linq;

namespace EDIDBasicApp;

internal class ColorspaceLimitApplier
{
    private readonly ReadOnlyCollection<byte> Over18GbpsResolutionIn444 = new(new[]
    {
        EdidResolution.EDID_5120x2160_60_420
    });

    private readonly ReadOnlyCollection<byte> Only420Resolution = new(new[]
    {
        EdidResolution.EDID_4096x2160_60_420,
        EdidResolution.EDID_2160p_60_420
    });

    private readonly ReadOnlyCollection<byte> Has420Resolution = new(new[]
    {
        EdidResolution.EDID_4096x2160_60_444,
        EdidResolution.EDID_2160p_60_444
    });

    public ColorspaceDto ApplyOfLimit(ColorspaceDto colorspace, byte resolution)
    {
        if (Over18GbpsResolutionIn444.Any(s => s == resolution))
            return new ColorspaceDto(
                colorspace.RGB,
                false,
                false,
                colorspace.YCbCr420
            );

        // These codes are absent from Has420Resolution, so this early return is what keeps their
        // 4:2:0 flag. For example, EDID_2160p_60_420 keeps RGB and 4:2:0, while 4:4:4 and 4:2:2
        // become false.
        if (Only420Resolution.Any(s => s == resolution))
            return new ColorspaceDto(
                colorspace.RGB,
                false,
                false,
                colorspace.YCbCr420
            );

        // Any code in none of the three lists keeps RGB, 4:4:4 and 4:2:2, but its 4:2:0 flag is
        // forced to false.
        if (!Has420Resolution.Any(s => s == resolution))
            return new ColorspaceDto(
                colorspace.RGB,
                colorspace.YCbCr444,
                colorspace.YCbCr422,
                false
            );

        // Only EDID_4096x2160_60_444 and EDID_2160p_60_444 reach this line, and they keep every
        // flag.
        return colorspace;
    }
}
