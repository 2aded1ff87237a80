/*
 * Bit flags for color encodings that can be combined; None means none are set.
 */
namespace BRIVIRIO.EDID.Application;

[Flags]
public enum ColorSpace
{
    None = 0,
    RGB = 1,
    YCbCr444 = 2,
    YCbCr422 = 4,
    YCbCr420 = 8
}
