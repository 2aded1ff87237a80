namespace BRIVIRIO.IDKEDID
{
	/// <summary>
	/// Constants of the EDID builders. The resolution, frequency and colour-depth codes are the
	/// ones in EdidCodes.cs.
	/// </summary>
	public static class CONST
	{
		public const byte EDID_ANALOG_MODE_DEGITAL = 0;
		public const byte EDID_ANALOG_MODE_ANALOG = 1;

		public const byte EDID_HDMI_MODE_DVI = 0;
		public const byte EDID_HDMI_MODE_HDMI = 1;

		public const byte SCREENSIZE_EDID_ADJUST_DISABLE = 0;
		public const byte SCREENSIZE_EDID_ADJUST_ENABLE = 1;

		public const short EDID_VERTICAL_FREQ_50HZ = EdidFrequency.VFREQ_50HZ;
		public const short EDID_VERTICAL_FREQ_60HZ = EdidFrequency.VFREQ_60HZ;

		public enum edid_extension_block_flag : byte
		{
			EDID_EXTENSION_BLOCK_FLAG_OFF = 0,
			EDID_EXTENSION_BLOCK_FLAG_ON = 1,
		}

		/// <summary>
		/// Byte 20 for an analog input: bit 7 clear, signal level 0.714/0.286 V (bits 6:5 = 01).
		/// </summary>
		public enum edid_input_definition : byte
		{
			EDID_INPUT_DEFINITION_ANALOG_20 = 0x20,
		}

		/// <summary>
		/// Ids of the detailed timings: the row of EdidData.kEdid_Detailed_timing (60 Hz) and of
		/// kEdid_Detailed_timing_50hz (its 50 Hz form). Ids 6 to 26 are the resolution codes 0 to 20
		/// plus 6.
		/// </summary>
		public enum edid_detailed_e : byte
		{
			EDID_DETAILED_UNUSED,
			EDID_DETAILED_640_480P_60hz_4_3,
			EDID_DETAILED_720_480P_60hz_4_3,
			EDID_DETAILED_720_480P_60hz_16_9,
			EDID_DETAILED_1440_480I_60hz_4_3,
			EDID_DETAILED_1440_480I_60hz_16_9,
			EDID_DETAILED_800_600P_60hz,
			EDID_DETAILED_1024_768P_60hz,
			EDID_DETAILED_1280_720P_60hz,
			EDID_DETAILED_1280_768P_60hz,
			EDID_DETAILED_1280_800P_60hz,
			EDID_DETAILED_1280_960P_60hz,
			EDID_DETAILED_1280_1024P_60hz,
			EDID_DETAILED_1360_768P_60hz,
			EDID_DETAILED_1366_768P_60hz,
			EDID_DETAILED_1400_1050P_60hz,
			EDID_DETAILED_1440_900P_60hz,
			EDID_DETAILED_1600_900P_60hz,
			EDID_DETAILED_1600_1200P_60hz,
			EDID_DETAILED_1680_1050P_60hz,
			EDID_DETAILED_1920_1080I_60hz,
			EDID_DETAILED_1920_1080P_60hz,
			EDID_DETAILED_1920_1200P_60hz,
			EDID_DETAILED_2048_1152P_60hz,
			EDID_DETAILED_2560_1440P_60hz,
			EDID_DETAILED_2560_1600P_60hz,
			EDID_DETAILED_3840_2160P_30hz,
			EDID_DETAILED_3840_2160P_60hz,
			EDID_DETAILED_4096_2160P_30hz,
			EDID_DETAILED_4096_2160P_60hz,
			EDID_DETAILED_VESA_1280_720P_60hz,
			EDID_DETAILED_VESA_1920_1080P_60hz,
			EDID_DETAILED_2560_1080P_60hz,
			EDID_DETAILED_3440_1440P_60hz,
			EDID_DETAILED_3840_1600P_60hz,
			EDID_DETAILED_3840_1080P_60hz,
			EDID_DETAILED_3240_1080P_60hz,
			EDID_DETAILED_5120_2160P_30hz,
			EDID_DETAILED_1920_1035I_60hz_16_9,
			EDID_DETAILED_768_576I_50hz_4_3,
			EDID_DETAILED_768_576I_50hz_16_9,
		}
	}

	/// <summary>
	/// Extension-block resolution classes; the 50 Hz classes are the 60 Hz ones plus 100.
	/// </summary>
	public enum EdidConstant_Extension_Resolution_Table : byte
	{
		EDID_RESOLUTION_EN_1 = EdidExtensionBlockResolution.HDMI_EDID_480p,
		EDID_RESOLUTION_EN_2 = EdidExtensionBlockResolution.HDMI_EDID_720p,
		EDID_RESOLUTION_EN_3 = EdidExtensionBlockResolution.HDMI_EDID_1080i,
		EDID_RESOLUTION_EN_4 = EdidExtensionBlockResolution.HDMI_EDID_1080p,
		EDID_RESOLUTION_EN_5 = EdidExtensionBlockResolution.HDMI_EDID_2160p30,
		EDID_RESOLUTION_EN_6 = EdidExtensionBlockResolution.HDMI_EDID_2160p60_420,
		EDID_RESOLUTION_EN_7 = EdidExtensionBlockResolution.HDMI_EDID_2160p60_444,
		EDID_RESOLUTION_EN_8 = EdidExtensionBlockResolution.HDMI_EDID_4K30,
		EDID_RESOLUTION_EN_9 = EdidExtensionBlockResolution.HDMI_EDID_4K60_420,
		EDID_RESOLUTION_EN_10 = EdidExtensionBlockResolution.HDMI_EDID_4K60_444,
		EDID_RESOLUTION_EN_11 = EdidExtensionBlockResolution.HDMI_EDID_5K30,
		EDID_RESOLUTION_EN_12 = EdidExtensionBlockResolution.HDMI_EDID_5K60_420,
		EDID_RESOLUTION_EN_101 = EdidExtensionBlockResolution.EXT_HDMI_EDID_480p_50,
		EDID_RESOLUTION_EN_102 = EdidExtensionBlockResolution.EXT_HDMI_EDID_720p_50,
		EDID_RESOLUTION_EN_103 = EdidExtensionBlockResolution.EXT_HDMI_EDID_1080i_50,
		EDID_RESOLUTION_EN_104 = EdidExtensionBlockResolution.EXT_HDMI_EDID_1080p_50,
		EDID_RESOLUTION_EN_105 = EdidExtensionBlockResolution.EXT_HDMI_EDID_2160p_25,
		EDID_RESOLUTION_EN_106 = EdidExtensionBlockResolution.EXT_HDMI_EDID_2160p_50_420,
		EDID_RESOLUTION_EN_107 = EdidExtensionBlockResolution.EXT_HDMI_EDID_2160p_50_444,
		EDID_RESOLUTION_EN_108 = EdidExtensionBlockResolution.EXT_HDMI_EDID_4K_25,
		EDID_RESOLUTION_EN_109 = EdidExtensionBlockResolution.EXT_HDMI_EDID_4K_50_420,
		EDID_RESOLUTION_EN_110 = EdidExtensionBlockResolution.EXT_HDMI_EDID_4K_50_444,
		EDID_RESOLUTION_EN_111 = EdidExtensionBlockResolution.EXT_HDMI_EDID_5K_25,
		EDID_RESOLUTION_EN_112 = EdidExtensionBlockResolution.EXT_HDMI_EDID_5K_50_420,
	}

	/// <summary>
	/// Product-specific values of the builders; none are set yet.
	/// </summary>
	internal class EdidSpecific
	{
	}

	/// <summary>
	/// memcpy, memset and memcmp over byte spans.
	/// </summary>
	internal static class ByteArrayHelper
	{
		public static void Copy(Span<byte> destination, ReadOnlySpan<byte> source, int count)
		{
			source.Slice(0, count).CopyTo(destination);
		}

		public static void Fill(Span<byte> destination, byte value, int count)
		{
			destination.Slice(0, count).Fill(value);
		}

		/// <summary>
		/// True when the first count bytes are equal.
		/// </summary>
		public static bool Compare(ReadOnlySpan<byte> left, ReadOnlySpan<byte> right, int count)
		{
			return left.Slice(0, count).SequenceEqual(right.Slice(0, count));
		}
	}
}
