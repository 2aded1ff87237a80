/*
 * Renders an FRLRate as its value in binary, left-padded to four digits.
 */
namespace BRIVIRIO.EDIDUnsafe;
public static class FRLRateExtension {
    public static string ToBitString(this FRLRate rate) {
        return Convert.ToString((int)rate, 2).PadLeft(4, '0');
    }
}
