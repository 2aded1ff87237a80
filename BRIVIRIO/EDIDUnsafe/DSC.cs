/*
 * Converts the three-byte DSC part of the HDMI Forum additional field to and from a DSC object.
 * ToBytes writes three bytes in order: a flags byte built by DSCParameterExtension.ToByte, then a
 * byte with FRLRate in the high nibble and MaxSlice in the low nibble, then a chunk-size byte.
 * Create reads the same three positions back. HDMIForumAdditionalField calls both methods for its
 * last three bytes.
 */
namespace BRIVIRIO.EDIDUnsafe;

public class DSC : IBytesConvertible {
    public bool IsUsed { get; set; }
    public DSCParameter Parameter { get; private set; }
    public FRLRate FRLRate { get; private set; }
    public MaxSlice MaxSlice { get; private set; }
    public int TotalChunkKBytes { get; private set; }

    public DSC(bool isUsed, DSCParameter parameter, FRLRate frlRate, MaxSlice maxSlice, int totalChunkKBytes) {
        IsUsed = isUsed;
        Parameter = parameter;
        FRLRate = frlRate;
        MaxSlice = maxSlice;
        TotalChunkKBytes = totalChunkKBytes;
    }

    public byte[] ToBytes() {
        // Each ToBitString pads to four digits, so this string has 8 characters only while both
        // enum values are 0 to 15. A larger value makes a longer string, and Convert.ToByte then
        // throws OverflowException.
        string rateAndSliceBits = $"{FRLRate.ToBitString()}{MaxSlice.ToBitString()}";

        byte byte1 = Parameter.ToByte();
        byte byte2 = Convert.ToByte(rateAndSliceBits, 2);
        // The cast keeps only the low 8 bits, so a value above 255 wraps.
        byte byte3 = (byte)TotalChunkKBytes;

        return [byte1, byte2, byte3];
    }

    public static DSC Create(byte[] bytes) {
        DSCParameter parameter = (DSCParameter)bytes[0];
        string byte2 = Convert.ToString(bytes[1], 2).PadLeft(8, '0');

        // Example: bytes[1] = 0x53 becomes "01010011", which gives FRLRate 5 from the high nibble
        // and MaxSlice 3 from the low nibble.
        FRLRate frlRate = (FRLRate)Convert.ToInt32(byte2.Substring(0, 4), 2);
        MaxSlice maxSlice = (MaxSlice)Convert.ToInt32(byte2.Substring(4, 4), 2);
        int totalChunkKBytes = bytes[2];
        // IsUsed is set to true for any input, including all zeros.
        return new DSC(true, parameter, frlRate, maxSlice, totalChunkKBytes);
    }
}

public static class DSCParameterExtension {
    /// <summary>
    /// Each array index is the bit position, because the array is reversed before joining and index
    /// 0 becomes the least significant digit. Bits 4 and 5 stay 0. Create does not call this
    /// method; it casts bytes[0] directly.
    /// </summary>
    public static byte ToByte(this DSCParameter parameter) {
        // ビットフィールドを逆順で 0 で初期化
        string[] bitsArray = Enumerable.Repeat("0", 8).ToArray();

        if ((parameter & DSCParameter.DSC10bpc) != 0) {
            bitsArray[0] = "1";
        }
        if ((parameter & DSCParameter.DSC12bpc) != 0) {
            bitsArray[1] = "1";
        }
        if ((parameter & DSCParameter.DSC16bpc) != 0) {
            bitsArray[2] = "1";
        }
        if ((parameter & DSCParameter.DSCAllbpp) != 0) {
            bitsArray[3] = "1";
        }
        if ((parameter & DSCParameter.DSCNative420) != 0) {
            bitsArray[6] = "1";
        }
        if ((parameter & DSCParameter.DSC1p2) != 0) {
            bitsArray[7] = "1";
        }

        return Convert.ToByte(string.Join("", bitsArray.Reverse()), 2);
    }
}
