/*
 * Represents the speaker allocation payload as a read-only collection of SpeakerAllocation values
 * and converts it to and from three bytes. Create decodes each set bit, highest bit first, into
 * one value. ToBytes rebuilds each byte by scanning the whole list with one switch per byte, so a
 * value affects only the byte whose switch names it. Duplicates set the same bit twice, values
 * named in no switch are dropped, and only the low four bits of the third byte carry values.
 */
using BRIVIRIO.EDIDUnsafe.Interface;
using System.Collections;

namespace BRIVIRIO.EDIDUnsafe;

public class SpeakerAllocationGroup : IBytesConvertible, IReadOnlyCollection<SpeakerAllocation>, IEdidBlockItemDescriptor {
	private List<SpeakerAllocation> SpeakerAllocations { get; set; }

	/// <summary>
	/// スピーカー配置の列挙の数を取得します
	/// </summary>
	public int Count => ((IReadOnlyCollection<SpeakerAllocation>)SpeakerAllocations).Count;

	public SpeakerAllocationGroup(params SpeakerAllocation[] speakerAllocations) {
		SpeakerAllocations = [];
		// Elements are copied into a new list, so later changes to the passed array do not affect
		// the group.
		SpeakerAllocations.AddRange(speakerAllocations);
	}

	/// <summary>
	/// 3バイトの配列からスピーカー配置ビット列に展開されたSpeakerAllocationを作る
	/// </summary>
	public static object Create(params byte[] bytes) {
		// Needs at least three bytes. The result is typed as object, so callers cast it to
		// SpeakerAllocationGroup.
		List<SpeakerAllocation> result = [];

		result.AddRange(GetSpeakerAllocation1(bytes[0]));
		result.AddRange(GetSpeakerAllocation2(bytes[1]));
		result.AddRange(GetSpeakerAllocation3(bytes[2]));

		return new SpeakerAllocationGroup(result.ToArray());
	}

	/// <summary>
	/// The default group holds only FrontLeftAndFrontRight, which ToBytes writes as 01 00 00.
	/// </summary>
	public static SpeakerAllocationGroup Empty => new([SpeakerAllocation.FrontLeftAndFrontRight]);

	/// <summary>
	/// 追加されているスピーカー配置を取得します
	/// </summary>
	public IEnumerable<SpeakerAllocation> GetValues() {
		// Returns the internal list itself rather than a copy.
		return SpeakerAllocations;
	}

	/// <summary>
	/// スピーカー配置を定義したビット列をビット配列に変換する
	/// </summary>
	public byte[] ToBytes() {
		return [GetByte1(), GetByte2(), GetByte3()];
	}

	private byte GetByte1() {
		string[] bitsArray = Enumerable.Repeat("0", 8).ToArray();

		// The index is the bit position because the array is reversed before joining. For example,
		// BackLeftAndBackRight, LowFrequencyEffect and FrontLeftAndFrontRight set indices 3, 1 and
		// 0, which gives "00001011" = 11.
		foreach (SpeakerAllocation item in SpeakerAllocations) {
			switch (item) {
				case SpeakerAllocation.FrontLeftWideAndFrontRightWide:
					bitsArray[7] = "1";
					break;
				case SpeakerAllocation.RearLeftCenterAndRearRightCenter:
					bitsArray[6] = "1";
					break;
				case SpeakerAllocation.FrontLeftCenterAndFrontRightCenter:
					bitsArray[5] = "1";
					break;
				case SpeakerAllocation.BackCenter:
					bitsArray[4] = "1";
					break;
				case SpeakerAllocation.BackLeftAndBackRight:
					bitsArray[3] = "1";
					break;
				case SpeakerAllocation.FrontCenter:
					bitsArray[2] = "1";
					break;
				case SpeakerAllocation.LowFrequencyEffect:
					bitsArray[1] = "1";
					break;
				case SpeakerAllocation.FrontLeftAndFrontRight:
					bitsArray[0] = "1";
					break;
				// Values that belong to the second or third byte land here and leave this byte
				// unchanged.
				default: break;
			}

		}

		// The 8-digit string is parsed as an Int64. First() takes the low-order byte of GetBytes
		// when BitConverter.IsLittleEndian is true.
		return BitConverter.GetBytes(Convert.ToInt64(string.Join("", bitsArray.Reverse()), 2)).First();
	}

	/// <summary>
	/// Uses the same scheme as GetByte1 for the second byte, with all eight bits in use.
	/// </summary>
	private byte GetByte2() {
		string[] bitsArray = Enumerable.Repeat("0", 8).ToArray();

		foreach (SpeakerAllocation item in SpeakerAllocations) {
			switch (item) {
				case SpeakerAllocation.TopSideLeftAndRight:
					bitsArray[7] = "1";
					break;
				case SpeakerAllocation.SideLeftAndRight:
					bitsArray[6] = "1";
					break;
				case SpeakerAllocation.TopBackCenter:
					bitsArray[5] = "1";
					break;
				case SpeakerAllocation.LowFrequencyEffect2:
					bitsArray[4] = "1";
					break;
				case SpeakerAllocation.LeftAndRightSurround:
					bitsArray[3] = "1";
					break;
				case SpeakerAllocation.TopFrontCenter:
					bitsArray[2] = "1";
					break;
				case SpeakerAllocation.TopCenter:
					bitsArray[1] = "1";
					break;
				case SpeakerAllocation.TopFrontLeftHightAndTopFrontRightHight:
					bitsArray[0] = "1";
					break;
				default: break;
			}
		}

		return BitConverter.GetBytes(Convert.ToInt64(string.Join("", bitsArray.Reverse()), 2)).First();
	}

	/// <summary>
	/// Only indices 0 to 3 are set here, so the upper four bits of the third byte are always 0.
	/// </summary>
	private byte GetByte3() {
		string[] bitsArray = Enumerable.Repeat("0", 8).ToArray();

		foreach (SpeakerAllocation item in SpeakerAllocations) {
			switch (item) {
				case SpeakerAllocation.TopLeftAndRightSurround:
					bitsArray[3] = "1";
					break;
				case SpeakerAllocation.BottomFrontLeftAndRight:
					bitsArray[2] = "1";
					break;
				case SpeakerAllocation.BottomFrontCenter:
					bitsArray[1] = "1";
					break;
				case SpeakerAllocation.TopBackLeftAndRight:
					bitsArray[0] = "1";
					break;
				default: break;
			}
		}

		return BitConverter.GetBytes(Convert.ToInt64(string.Join("", bitsArray.Reverse()), 2)).First();
	}

	/// <summary>
	/// Bits are tested from bit 7 down, so a decoded group lists its values highest bit first,
	/// whatever order the encoded group held.
	/// </summary>
	private static IEnumerable<SpeakerAllocation> GetSpeakerAllocation1(byte byte1) {
		List<SpeakerAllocation> result = [];

		if ((byte1 & 0b10000000) != 0) {	// FLW/FRW
			result.Add(SpeakerAllocation.FrontLeftWideAndFrontRightWide);
		}
		if ((byte1 & 0b01000000) != 0) {	// RLC/RRC
			result.Add(SpeakerAllocation.RearLeftCenterAndRearRightCenter);
		}
		if ((byte1 & 0b00100000) != 0) {	// FLC/FRC
			result.Add(SpeakerAllocation.FrontLeftCenterAndFrontRightCenter);
		}
		if ((byte1 & 0b00010000) != 0) {	// RC
			result.Add(SpeakerAllocation.BackCenter);
		}
		if ((byte1 & 0b00001000) != 0) {	// RL/RR
			result.Add(SpeakerAllocation.BackLeftAndBackRight);
		}
		if ((byte1 & 0b00000100) != 0) {	// FC
			result.Add(SpeakerAllocation.FrontCenter);
		}
		if ((byte1 & 0b00000010) != 0) {	// LFE
			result.Add(SpeakerAllocation.LowFrequencyEffect);
		}
		if ((byte1 & 0b00000001) != 0) {	// FL/FR
			result.Add(SpeakerAllocation.FrontLeftAndFrontRight);
		}

		return result;
	}

	/// <summary>
	/// Decodes all eight bits of the second byte with the same mapping that GetByte2 encodes. For
	/// example, 0b01001000 gives SideLeftAndRight and LeftAndRightSurround.
	/// </summary>
	private static IEnumerable<SpeakerAllocation> GetSpeakerAllocation2(byte byte2) {
		List<SpeakerAllocation> result = [];
		if ((byte2 & 0b10000000) != 0) {
			result.Add(SpeakerAllocation.TopSideLeftAndRight);
		}
		if ((byte2 & 0b01000000) != 0) {
			result.Add(SpeakerAllocation.SideLeftAndRight);
		}
		if ((byte2 & 0b00100000) != 0) {
			result.Add(SpeakerAllocation.TopBackCenter);
		}
		if ((byte2 & 0b00010000) != 0) {
			result.Add(SpeakerAllocation.LowFrequencyEffect2);
		}
		if ((byte2 & 0b00001000) != 0) {
			result.Add(SpeakerAllocation.LeftAndRightSurround);
		}
		if ((byte2 & 0b00000100) != 0) {
			result.Add(SpeakerAllocation.TopFrontCenter);
		}
		if ((byte2 & 0b00000010) != 0) {
			result.Add(SpeakerAllocation.TopCenter);
		}
		if ((byte2 & 0b00000001) != 0) {
			result.Add(SpeakerAllocation.TopFrontLeftHightAndTopFrontRightHight);
		}

		return result;
	}

	/// <summary>
	/// Bits 4 to 7 of the third byte are not tested, so they never produce a value.
	/// </summary>
	private static IEnumerable<SpeakerAllocation> GetSpeakerAllocation3(byte byte3) {
		List<SpeakerAllocation> result = [];
		if ((byte3 & 0b00001000) != 0) {
			result.Add(SpeakerAllocation.TopLeftAndRightSurround);
		}
		if ((byte3 & 0b00000100) != 0) {
			result.Add(SpeakerAllocation.BottomFrontLeftAndRight);
		}
		if ((byte3 & 0b00000010) != 0) {
			result.Add(SpeakerAllocation.BottomFrontCenter);
		}
		if ((byte3 & 0b00000001) != 0) {
			result.Add(SpeakerAllocation.TopBackLeftAndRight);
		}

		return result;
	}

	/// <summary>
	/// Enumeration runs over the internal list in its stored order.
	/// </summary>
	public IEnumerator<SpeakerAllocation> GetEnumerator() {
		return ((IEnumerable<SpeakerAllocation>)SpeakerAllocations).GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return ((IEnumerable<SpeakerAllocation>)SpeakerAllocations).GetEnumerator();
	}
}
