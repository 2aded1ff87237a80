/*
 * Maps HDMIForumAdditonalParameter flags to and from the parameter byte of the HDMI Forum
 * additional field. ToByte writes each flag to a fixed bit and GetParameter reads the same bits
 * back. Both use one layout, from bit 0 for FAPAStartLocation up to bit 5 for Mdelta, and leave
 * bits 6 and 7 unused.
 */
namespace BRIVIRIO.EDIDUnsafe;

public static class HDMIForumAdditonalParameterExtension {
    public static byte ToByte(this HDMIForumAdditonalParameter parameter) {
        // ビットフィールドを逆順で 0 で初期化
        string[] bitsArray = Enumerable.Repeat("0", 8).ToArray();

        // The array index is the bit position after the reverse below. For example, ALLM and FVA
        // alone set indices 1 and 2, which gives "00000110" = 6.
        if ((parameter & HDMIForumAdditonalParameter.Mdelta) != 0) {
            bitsArray[5] = "1";
        }
        if ((parameter & HDMIForumAdditonalParameter.CinemaVRR) != 0) {
            bitsArray[4] = "1";
        }
        if ((parameter & HDMIForumAdditonalParameter.CNMVRR) != 0) {
            bitsArray[3] = "1";
        }
        if ((parameter & HDMIForumAdditonalParameter.FVA) != 0) {
            bitsArray[2] = "1";
        }
        if ((parameter & HDMIForumAdditonalParameter.ALLM) != 0) {
            bitsArray[1] = "1";
        }
        if ((parameter & HDMIForumAdditonalParameter.FAPAStartLocation) != 0) {
            bitsArray[0] = "1";
        }

        return Convert.ToByte(string.Join("", bitsArray.Reverse()), 2);
    }

    private static HDMIForumAdditonalParameter GetParameter(byte[] bytes) {
        // フィールドを0で初期化
        HDMIForumAdditonalParameter result = HDMIForumAdditonalParameter.None;

        // Only bytes[0] is read and bits 6 and 7 are ignored, so GetParameter of ToByte(p) gives
        // back the six flags of p.
        if ((bytes[0] & 0b00000001) != 0) {
            result |= HDMIForumAdditonalParameter.FAPAStartLocation;
        }
        if ((bytes[0] & 0b00000010) != 0) {
            result |= HDMIForumAdditonalParameter.ALLM;
        }
        if ((bytes[0] & 0b00000100) != 0) {
            result |= HDMIForumAdditonalParameter.FVA;
        }
        if ((bytes[0] & 0b00001000) != 0) {
            result |= HDMIForumAdditonalParameter.CNMVRR;
        }
        if ((bytes[0] & 0b00010000) != 0) {
            result |= HDMIForumAdditonalParameter.CinemaVRR;
        }
        if ((bytes[0] & 0b00100000) != 0) {
            result |= HDMIForumAdditonalParameter.Mdelta;
        }

        return result;
    }
}
