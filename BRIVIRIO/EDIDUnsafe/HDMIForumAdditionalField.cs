/*
 * Holds the six bytes that follow the version, rate and support bytes of the HDMI Forum
 * vendor-specific payload: one parameter byte, two VRR bytes and three DSC bytes. Create splits
 * the input at those offsets, and ToBytes joins the parts back in the same order.
 */
namespace BRIVIRIO.EDIDUnsafe;

public class HDMIForumAdditionalField : IBytesConvertible {
	public bool IsUsed { get; set; } = false;
	public HDMIForumAdditonalParameter Parameter { get; private set; }
	public VRR VRR { get; private set; }
	public DSC DSC { get; private set; }

	public HDMIForumAdditionalField(bool isUsed, HDMIForumAdditonalParameter parameter, VRR vrr, DSC dsc) {
		IsUsed = isUsed;
		Parameter = parameter;
		VRR = vrr;
		DSC = dsc;
	}

	public byte[] ToBytes() {
		byte byte1 = Parameter.ToByte();
		byte[] vrrBytes = VRR.ToBytes();
		byte[] dsc = DSC.ToBytes();

		int offset = 0;
		// The size comes from the parts' own lengths, which is 1 + 2 + 3 = 6 with the shown VRR
		// and DSC encoders. IsUsed is not checked, so all six bytes are written even for an unused
		// field.
		byte[] result = new byte[1 + vrrBytes.Length + dsc.Length];

		result[offset++] = byte1;  // byte1をバッファにコピー

		// vrrBytesをコピー
		ReadOnlySpan<byte> vrrSpan = new ReadOnlySpan<byte>(vrrBytes);
		vrrSpan.CopyTo(new Span<byte>(result).Slice(offset, vrrSpan.Length));
		offset += vrrSpan.Length;

		// dscをコピー
		ReadOnlySpan<byte> dscSpan = new ReadOnlySpan<byte>(dsc);
		dscSpan.CopyTo(new Span<byte>(result).Slice(offset, dscSpan.Length));
		offset += dscSpan.Length;

		return result;
	}

	public static HDMIForumAdditionalField Create(byte[] bytes) {
		HDMIForumAdditonalParameter parameter = (HDMIForumAdditonalParameter)bytes[0];

		// VRR.Create and DSC.Create index into their slices, so the input needs at least 6 bytes.
		VRR vrr = VRR.Create([.. bytes.Skip(1).Take(2)]);
		DSC dsc = DSC.Create([.. bytes.Skip(3).Take(3)]);
		// IsUsed is true when any input byte is nonzero, so it is false for Empty.
		return new HDMIForumAdditionalField(bytes.Any(s => s != 0), parameter, vrr, dsc);
	}

	public static HDMIForumAdditionalField Empty => Create([.. Enumerable.Repeat((byte)0, 6)]);
}
