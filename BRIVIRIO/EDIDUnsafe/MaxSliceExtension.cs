/*
 * Renders a MaxSlice as its value in binary, left-padded to four digits.
 */
namespace BRIVIRIO.EDIDUnsafe;
public static class MaxSliceExtension {
    public static string ToBitString(this MaxSlice slice) {
        return Convert.ToString((int)slice, 2).PadLeft(4, '0');
    }
}
