/*
 * Selects between two color depths, 24-bit and 30-bit.
 */
namespace BRIVIRIO.EDID.Application;

public enum DeepColor
{
    _24Bit,
    _30Bit,
}
