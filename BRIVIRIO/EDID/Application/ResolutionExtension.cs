/*
 * Turns VICResolution values into display text and byte codes, and turns bytes back into values.
 * Convert undoes ToByte but loses the 4:2:0 choice.
 */
namespace BRIVIRIO.EDID.Application;

public static class ResolutionExtension
{
	/// <summary>
	/// For example, EDID_3840x2160_60 becomes "3840x2160 60".
	/// </summary>
	public static string ToText(this VICResolution resolution)
	{
		return resolution switch
		{
			_ => Enum.GetName(typeof(VICResolution), resolution)!
				.Replace("EDID_", "")
				.Replace("PLUS", "+")
				.Replace('_', ' ')
		};
	}

	public static byte ToByte(this VICResolution resolution, ColorSpace colorSpace)
	{
		// Only YCbCr420 alone, or YCbCr420 with RGB, moves the 4K 60 Hz codes down by one, so 22
		// becomes 21 and 25 becomes 24.
		return resolution switch
		{
			VICResolution.EDID_3840x2160_60 or VICResolution.EDID_4096x2160_60 when colorSpace is ColorSpace.YCbCr420 or (ColorSpace.YCbCr420 | ColorSpace.RGB) => (byte)((int) resolution - 1),
			_ => (byte) resolution
		};
	}

    public static VICResolution Convert(byte resolution)
    {
	    // Bytes 21 and 24 map back to the 60 Hz entries, and any other byte is cast unchanged.
	    return resolution switch
	    {
		    24 or 25 => VICResolution.EDID_4096x2160_60,
		    21 or 22 => VICResolution.EDID_3840x2160_60,
		    _ => (VICResolution)resolution
	    };
    }
}
