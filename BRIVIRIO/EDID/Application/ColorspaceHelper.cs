/*
 * Converts between the ColorSpace flag set and the four booleans of ColorspaceDto, one flag per
 * boolean, so a round trip keeps those four flags.
 */
namespace BRIVIRIO.EDID.Application
{
    public static class ColorspaceHelper
    {
        public static ColorSpace GetColorSpace(ColorspaceDto dto)
        {
            // Starts from None and ORs in one flag for each true field; if all fields are false,
            // the result is None.
            var s = ColorSpace.None;
            if (dto.RGB)
            {
                s |= ColorSpace.RGB;
            }
            if (dto.YCbCr444)
            {
                s |= ColorSpace.YCbCr444;
            }
            if (dto.YCbCr422)
            {
                s |= ColorSpace.YCbCr422;
            }
            if (dto.YCbCr420)
            {
                s |= ColorSpace.YCbCr420;
            }

            return s;
        }

        public static ColorspaceDto ToColorSpaceDto(this ColorSpace colorSpace)
        {
            // Each boolean is true only when the whole flag value is present in colorSpace.
            bool rgb = (colorSpace & ColorSpace.RGB) == ColorSpace.RGB;
            bool ycbcr444 = (colorSpace & ColorSpace.YCbCr444) == ColorSpace.YCbCr444;
            bool ycbcr422 = (colorSpace & ColorSpace.YCbCr422) == ColorSpace.YCbCr422;
            bool ycbcr420 = (colorSpace & ColorSpace.YCbCr420) == ColorSpace.YCbCr420;
            return new ColorspaceDto(rgb, ycbcr444, ycbcr422, ycbcr420);
        }
    }
}
