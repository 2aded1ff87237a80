/*
 * Packs a 6-bit minimum and a 10-bit maximum into two bytes. The first byte holds the low two bits
 * of max above min, and the second byte holds the upper eight bits of max. Create reverses this
 * and always sets IsUsed to false.
 */
namespace BRIVIRIO.EDIDUnsafe;

public class VRR : IBytesConvertible {
	public bool IsUsed { get; set; } = false;
	public int Max { get; private set; }
	public int Min { get; private set; }

	public VRR(bool isUsed, int max, int min) {
		this.IsUsed = isUsed;
		this.Max = max;
		this.Min = min;
	}

	public byte[] ToBytes() {
		string minBits = Convert.ToString(Min, 2).PadLeft(6, '0');
		string maxBits = Convert.ToString(Max, 2).PadLeft(10, '0');
		// Example: max 600 = 1001011000 and min 48 give "00110000" = 48 and "10010110" = 150. A
		// min over 63 or a max over 1023 makes a string longer than 8 digits, and Convert.ToByte
		// throws OverflowException.
		string byte2 = maxBits.Substring(maxBits.Length - 2, 2) + minBits;
		string byte3 = maxBits.Substring(0, maxBits.Length - 2);

		byte byte23 = Convert.ToByte(byte2, 2);
		byte byte3n = Convert.ToByte(byte3, 2);

		return [byte23, byte3n];
	}

	public static VRR Create(byte[] bytes) {
		string byte1 = Convert.ToString(bytes[0], 2).PadLeft(8, '0');
		string byte2 = Convert.ToString(bytes[1], 2).PadLeft(8, '0');

		string minBits = byte1.Substring(2, byte1.Length - 2);
		string maxBits = byte2 + byte1.Substring(0, 2);

		int min = Convert.ToInt32(minBits, 2);
		int max = Convert.ToInt32(maxBits, 2);

		return new VRR(false, max, min);
	}
}
