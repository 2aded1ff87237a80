/*
 * Models the payload of the HDMI Forum vendor-specific block that comes after its header and three
 * OUI bytes. Create reads the full block from offset 4 and records how many payload bytes were
 * present. ToBytes rebuilds the version, rate, support and additional-field bytes, then trims them
 * back to that count so a short block keeps its length.
 */
using BRIVIRIO.EDIDUnsafe.Interface;

namespace BRIVIRIO.EDIDUnsafe;

public class HDMIForumVendorSpecific : IBytesConvertible, IEdidBlockItemDescriptor {
	public int Version { get; set; }
	public int TMDSRate { get; private set; }
	public HDMIForumVendorSupport Support { get; set; }
	public HDMIForumAdditionalField AdditionalField { get; private set; }
	public int UsedByteLength { get; private set; }

	public HDMIForumVendorSpecific(int version, int tmdsRate, HDMIForumVendorSupport support, HDMIForumAdditionalField additionalField, int usedByteLength) {
		Version = version;
		TMDSRate = tmdsRate;
		Support = support;
		AdditionalField = additionalField;
		UsedByteLength = usedByteLength;
	}

	public static object Create(params byte[] bytes) {
		byte version = bytes[4];
		// The rate byte is stored in units of 5 and ToBytes divides by 5, so 120 becomes 600 and
		// then 120 again. A rate that is not a multiple of 5 is floored.
		int tmdsRate = bytes[5] * 5;
		HDMIForumVendorSupport support = HDMIForumVendorSupport.Create([.. bytes.Skip(6).Take(2)]);

		HDMIForumAdditionalField additionalField = HDMIForumAdditionalField.Empty;
		// With more than 8 bytes, the additional field is parsed from offset 8 and needs 6 bytes
		// there, so 14 bytes in total.
		if (8 < bytes.Length) {
			additionalField = HDMIForumAdditionalField.Create([.. bytes.Skip(8)]);
		}

		return new HDMIForumVendorSpecific(version, tmdsRate, support, additionalField, bytes.Length - 4);
	}

	public byte[] ToBytes() {
		List<byte> bytes = [
			(byte)Version,
			(byte)(TMDSRate / 5)
		];
		bytes.AddRange(Support.ToBytes());
		bytes.AddRange(AdditionalField.ToBytes());

		// Take restores the original payload length; for example, Empty emits only the version,
		// the rate and the two support bytes.
		return [.. bytes.Take(UsedByteLength)];
	}

	public static HDMIForumVendorSpecific Empty => (HDMIForumVendorSpecific)Create([.. Enumerable.Repeat((byte)0, 8)]);
}
