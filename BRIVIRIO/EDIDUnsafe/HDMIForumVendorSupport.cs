/*
 * Packs and unpacks the two support bytes of the HDMI Forum vendor-specific payload. The first
 * byte is a flags value taken as is. The second byte holds FRLRate in its high nibble and the
 * deep-colour flags in its low three bits.
 */
namespace BRIVIRIO.EDIDUnsafe;


public class HDMIForumVendorSupport : IBytesConvertible {
	public HDMIForumSixByteSupports SixByteSupports { get; set; }
	public FRLRate FRLRate { get; set; }
	public HDMIForumDeepColorSupports DeepColorSupports { get; set; }

	public HDMIForumVendorSupport(HDMIForumSixByteSupports sixByteSupports, FRLRate frlRate, HDMIForumDeepColorSupports deepColorSupports) {
		SixByteSupports = sixByteSupports;
		FRLRate = frlRate;
		DeepColorSupports = deepColorSupports;
	}

	public static HDMIForumVendorSupport Create(params byte[] bytes) {
		byte sixByteSupports = bytes[0];

		string byte2 = Convert.ToString(bytes[1], 2).PadLeft(8, '0');
		FRLRate frlRate = (FRLRate)Convert.ToInt32(byte2.Substring(0, 4), 2);
		// Bit 3 is skipped. For example, 0x35 gives FRLRate 3 and deep colour 5, and ToBytes turns
		// them back into 0x35, writing bit 3 as 0.
		HDMIForumDeepColorSupports deepColorSupports = (HDMIForumDeepColorSupports)Convert.ToInt32(byte2.Substring(5, 3), 2);

		return new HDMIForumVendorSupport((HDMIForumSixByteSupports)sixByteSupports, frlRate, deepColorSupports);
	}

	public byte[] ToBytes() {
		byte byte2 = Convert.ToByte(Convert.ToString((int)FRLRate, 2).PadLeft(4, '0') + Convert.ToString((int)DeepColorSupports, 2).PadLeft(4, '0'), 2);

		return [(byte)SixByteSupports, byte2];
	}

	public static HDMIForumVendorSupport Empty => new(HDMIForumSixByteSupports.None, FRLRate.NoSupport, HDMIForumDeepColorSupports.None);
}
