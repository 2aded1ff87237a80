namespace BRIVIRIO.IDKEDID
{
	/// <summary>
	/// The timing and template tables of the EDID builders (VESA EDID 1.3, DMT, CVT-RB, CTA-861 and
	/// HDMI 1.4b/2.0 values). Detailed timings are indexed by CONST.edid_detailed_e; the timing
	/// table by the resolution codes of EdidResolution.
	/// </summary>
	public class EdidData
	{
		// Flags of byte 17: 0x18 digital separate sync, +0x04 V+, +0x02 H+, +0x80 interlaced.
		private const int NN = 0x18, PP = 0x1E, NP = 0x1C, PN = 0x1A, IPP = 0x9E, INN = 0x98;

		/// <summary>
		/// Per detailed id: pixel clock (10 kHz), H active, H blank, H front porch, H sync, V active,
		/// V blank, V front porch, V sync, flags, aspect width, aspect height. Null is the unused
		/// pattern.
		/// </summary>
		private static readonly int[][] Timing60 =
		[
			null,
			[2517, 640, 160, 16, 96, 480, 45, 10, 2, NN, 4, 3],
			[2700, 720, 138, 16, 62, 480, 45, 9, 6, NN, 4, 3],
			[2700, 720, 138, 16, 62, 480, 45, 9, 6, NN, 16, 9],
			[2700, 1440, 276, 38, 124, 240, 22, 4, 3, INN, 4, 3],
			[2700, 1440, 276, 38, 124, 240, 22, 4, 3, INN, 16, 9],
			[4000, 800, 256, 40, 128, 600, 28, 1, 4, PP, 4, 3],
			[6500, 1024, 320, 24, 136, 768, 38, 3, 6, NN, 4, 3],
			[7425, 1280, 370, 110, 40, 720, 30, 5, 5, PP, 16, 9],
			[7950, 1280, 384, 64, 128, 768, 30, 3, 7, NP, 5, 3],
			[8350, 1280, 400, 72, 128, 800, 31, 3, 6, NP, 16, 10],
			[10800, 1280, 520, 96, 112, 960, 40, 1, 3, PP, 4, 3],
			[10800, 1280, 408, 48, 112, 1024, 42, 1, 3, PP, 5, 4],
			[8550, 1360, 432, 64, 112, 768, 27, 3, 6, PP, 16, 9],
			[8550, 1366, 426, 70, 143, 768, 30, 3, 3, PP, 16, 9],
			[12175, 1400, 464, 88, 144, 1050, 39, 3, 4, NP, 4, 3],
			[10650, 1440, 464, 80, 152, 900, 34, 3, 6, NP, 16, 10],
			[10800, 1600, 200, 24, 80, 900, 100, 1, 3, PP, 16, 9],
			[16200, 1600, 560, 64, 192, 1200, 50, 1, 3, PP, 4, 3],
			[14625, 1680, 560, 104, 176, 1050, 39, 3, 6, NP, 16, 10],
			[7425, 1920, 280, 88, 44, 540, 22, 2, 5, IPP, 16, 9],
			[14850, 1920, 280, 88, 44, 1080, 45, 4, 5, PP, 16, 9],
			[15400, 1920, 160, 48, 32, 1200, 35, 3, 6, PN, 16, 10],
			[16200, 2048, 202, 26, 80, 1152, 48, 1, 3, PP, 16, 9],
			[24150, 2560, 160, 48, 32, 1440, 41, 3, 5, PN, 16, 9],
			[26850, 2560, 160, 48, 32, 1600, 46, 3, 6, PN, 16, 10],
			[29700, 3840, 560, 176, 88, 2160, 90, 8, 10, PP, 16, 9],
			[59400, 3840, 560, 176, 88, 2160, 90, 8, 10, PP, 16, 9],
			[29700, 4096, 304, 88, 88, 2160, 90, 8, 10, PP, 256, 135],
			[59400, 4096, 304, 88, 88, 2160, 90, 8, 10, PP, 256, 135],
			[7450, 1280, 384, 64, 128, 720, 28, 3, 5, NP, 16, 9],
			[13850, 1920, 160, 48, 32, 1080, 31, 3, 5, PN, 16, 9],
			[19800, 2560, 440, 248, 44, 1080, 20, 4, 5, PP, 64, 27],
			[31975, 3440, 160, 48, 32, 1440, 41, 3, 10, PN, 43, 18],
			[39500, 3840, 160, 48, 32, 1600, 46, 3, 10, PN, 12, 5],
			[26650, 3840, 160, 48, 32, 1080, 31, 3, 10, PN, 32, 9],
			[22650, 3240, 160, 48, 32, 1080, 31, 3, 10, PN, 3, 1],
			[39600, 5120, 880, 164, 88, 2160, 40, 8, 10, PP, 64, 27],
			[7425, 1920, 280, 88, 44, 517, 45, 3, 5, IPP, 16, 9],
			null,
			null,
		];

		/// <summary>
		/// The 50 Hz forms: the CTA timings where one exists, otherwise the 60 Hz blanking at five
		/// sixths of the clock (Timing60 row, scaled). Null is the unused pattern.
		/// </summary>
		private static readonly int[][] Timing50 =
		[
			null,
			null,
			[2700, 720, 144, 12, 64, 576, 49, 5, 5, NN, 4, 3],
			[2700, 720, 144, 12, 64, 576, 49, 5, 5, NN, 16, 9],
			[2700, 1440, 288, 24, 126, 288, 24, 2, 3, INN, 4, 3],
			[2700, 1440, 288, 24, 126, 288, 24, 2, 3, INN, 16, 9],
			Scaled(6), Scaled(7),
			[7425, 1280, 700, 440, 40, 720, 30, 5, 5, PP, 16, 9],
			Scaled(9), Scaled(10), Scaled(11), Scaled(12), Scaled(13), Scaled(14), Scaled(15), Scaled(16), Scaled(17), Scaled(18), Scaled(19),
			[7425, 1920, 720, 528, 44, 540, 22, 2, 5, IPP, 16, 9],
			[14850, 1920, 720, 528, 44, 1080, 45, 4, 5, PP, 16, 9],
			Scaled(22), Scaled(23), Scaled(24), Scaled(25),
			[29700, 3840, 1440, 1056, 88, 2160, 90, 8, 10, PP, 16, 9],
			[59400, 3840, 1440, 1056, 88, 2160, 90, 8, 10, PP, 16, 9],
			[29700, 4096, 1184, 968, 88, 2160, 90, 8, 10, PP, 256, 135],
			[59400, 4096, 1184, 968, 88, 2160, 90, 8, 10, PP, 256, 135],
			Scaled(30), Scaled(31),
			[18563, 2560, 740, 548, 44, 1080, 45, 4, 5, PP, 64, 27],
			Scaled(33), Scaled(34), Scaled(35), Scaled(36),
			[39600, 5120, 2380, 1164, 88, 2160, 40, 8, 10, PP, 64, 27],
			null,
			[1475, 768, 176, 16, 72, 288, 24, 2, 3, INN, 4, 3],
			[1475, 768, 176, 16, 72, 288, 24, 2, 3, INN, 16, 9],
		];

		private static int[] Scaled(int id)
		{
			var row = (int[])Timing60[id].Clone();
			row[0] = row[0] * 5 / 6;
			return row;
		}

		/// <summary>
		/// Standard timings: {(H / 8) - 31, aspect &lt;&lt; 6}; the refresh bits are added by the
		/// builder. Row 0 is the unused pattern.
		/// </summary>
		public byte[][] kEdid_Standard_timing { get; } =
		[
			[0x01, 0x01],
			[0x31, 0x40], // 640x480 4:3
			[0x45, 0x40], // 800x600 4:3
			[0x61, 0x40], // 1024x768 4:3
			[0x81, 0xC0], // 1280x720 16:9
			[0x81, 0x00], // 1280x800 16:10
			[0x81, 0x40], // 1280x960 4:3
			[0x81, 0x80], // 1280x1024 5:4
			[0x90, 0x40], // 1400x1050 4:3
			[0x95, 0x00], // 1440x900 16:10
			[0xA9, 0xC0], // 1600x900 16:9
			[0xA9, 0x40], // 1600x1200 4:3
			[0xB3, 0x00], // 1680x1050 16:10
			[0xD1, 0xC0], // 1920x1080 16:9
			[0xD1, 0x00], // 1920x1200 16:10
			[0xE1, 0xC0], // 2048x1152 16:9
		];

		/// <summary>
		/// Preferred and second detailed id of each resolution code; columns 0 to 7 of a row are
		/// filled with the standard timings that fit within the preferred one.
		/// </summary>
		private static readonly byte[][] DetailedIds =
		[
			[6, 1], [7, 6], [8, 7], [9, 8], [10, 8], [11, 7], [12, 11], [13, 8], [14, 8], [15, 12],
			[16, 8], [17, 8], [18, 15], [19, 16], [20, 21], [21, 8], [22, 21], [23, 21], [24, 21], [25, 24],
			[26, 21], [26, 21], [27, 21], [28, 21], [28, 21], [29, 21], [30, 7], [31, 21], [32, 21], [33, 24],
			[34, 21], [35, 21], [36, 21], [37, 21], [37, 21],
		];

		public byte[][] kEdid_timing_table { get; }
		public byte[][] kEdid_Detailed_timing { get; }
		public byte[][] kEdid_Detailed_timing_50hz { get; }
		public byte[][] kEdid_Hv_Screen { get; }

		/// <summary>
		/// By established-timing class: &lt;800x600, &gt;=800x600, &gt;=1024x768, &gt;=1280x1024.
		/// </summary>
		public byte[][] kEdid_Established_timing { get; } =
		[
			[0x20, 0x00, 0x00],
			[0x21, 0x00, 0x00],
			[0x21, 0x08, 0x00],
			[0x21, 0x09, 0x00],
		];

		public byte[] kEdid_Established_unused { get; } = [0x00, 0x00, 0x00];

		public byte[] EdidHeader { get; } = [0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00];

		/// <summary>
		/// PNP manufacturer id "AAA".
		/// </summary>
		public byte[] EdidVendor { get; } = [0x04, 0x21];

		/// <summary>
		/// Bytes 18 to 34: version 1.3, digital input, 60 x 34 cm, gamma 2.2, RGB colour with the
		/// preferred timing first, sRGB chromaticity.
		/// </summary>
		public byte[] EdidBasicParam { get; } = [0x01, 0x03, 0x80, 0x3C, 0x22, 0x78, 0x0A, 0xEE, 0x91, 0xA3, 0x54, 0x4C, 0x99, 0x26, 0x0F, 0x50, 0x54];

		public byte[] kEdid_Descriptor_MonitorName { get; } = [0x00, 0x00, 0x00, 0xFC, 0x00, 0x0A, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20];

		/// <summary>
		/// 24-75 Hz, 15-135 kHz; byte 9 (maximum clock / 10 MHz) is set by the builder.
		/// </summary>
		public byte[] kEdid_Descriptor_RangeLimits { get; } = [0x00, 0x00, 0x00, 0xFD, 0x00, 0x18, 0x4B, 0x0F, 0x87, 0x3C, 0x00, 0x0A, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20];

		/// <summary>
		/// CTA revision 3; basic audio, YCbCr 4:4:4 and 4:2:2. Byte 2 is set by the builder.
		/// </summary>
		public byte[] kEdid_CEA_Header { get; } = [0x02, 0x03, 0x00, 0x70];
		public byte[] kEdid_CEA_Header_AudioNS { get; } = [0x02, 0x03, 0x00, 0x30];

		/// <summary>
		/// VIC-table index to CTA VIC.
		/// </summary>
		public byte[] kEdid_VIC { get; } =
		[
			126, 125, 123, 122, 121, 102, 101, 100, 99, 98, 97, 96, 95, 94, 93,
			16, 31, 32, 5, 20, 4, 19, 2, 3, 6, 7, 17, 18, 21, 22, 1,
		];

		public CONST.edid_detailed_e[] kEdid_Extension_Detailed_table { get; } =
		[
			CONST.edid_detailed_e.EDID_DETAILED_720_480P_60hz_4_3,
			CONST.edid_detailed_e.EDID_DETAILED_720_480P_60hz_16_9,
			CONST.edid_detailed_e.EDID_DETAILED_1440_480I_60hz_4_3,
			CONST.edid_detailed_e.EDID_DETAILED_1440_480I_60hz_16_9,
			CONST.edid_detailed_e.EDID_DETAILED_1280_720P_60hz,
			CONST.edid_detailed_e.EDID_DETAILED_1920_1080I_60hz,
			CONST.edid_detailed_e.EDID_DETAILED_1920_1080P_60hz,
			CONST.edid_detailed_e.EDID_DETAILED_3840_2160P_30hz,
			CONST.edid_detailed_e.EDID_DETAILED_3840_2160P_60hz,
		];

		/// <summary>
		/// Short audio descriptors by audio_info slot: L-PCM, AC-3, AAC, E-AC-3, DTS, DTS-HD, MAT.
		/// The channel count and the sample rates are added by the builder.
		/// </summary>
		public byte[][] kEdid_AudioData { get; } =
		[
			[0x08, 0x00, 0x07],
			[0x10, 0x00, 0x50],
			[0x30, 0x00, 0x80],
			[0x50, 0x00, 0x00],
			[0x38, 0x00, 0xC0],
			[0x58, 0x00, 0x01],
			[0x60, 0x00, 0x00],
		];

		public byte[] kEdid_Speaker { get; } = [0x83, 0x01, 0x00, 0x00];

		public byte[] kEdid_HdmiVendor14 { get; } = [0x67, 0x03, 0x0C, 0x00, 0x10, 0x00, 0x00, 0x00];

		/// <summary>
		/// HDMI_Video_present, then HDMI_VIC_LEN and the HDMI VICs: [0] 3840x2160, [1] also 4096x2160.
		/// </summary>
		public byte[][] kEdid_HdmiVendor14_HdmiVic { get; } =
		[
			[0x20, 0x00, 0x60, 0x01, 0x02, 0x03],
			[0x20, 0x00, 0x80, 0x01, 0x02, 0x03, 0x04],
		];

		public byte[][] kEdid_HdmiVendor14_HdmiVic_50Hz { get; } =
		[
			[0x20, 0x00, 0x40, 0x02, 0x03],
			[0x20, 0x00, 0x60, 0x02, 0x03, 0x04],
		];

		/// <summary>
		/// HDMI Forum VSDB: version 1, 600 MHz, SCDC present; byte 7 is set by the builder.
		/// </summary>
		public byte[] kEdid_HdmiVendor20 { get; } = [0x67, 0xD8, 0x5D, 0xC4, 0x01, 0x78, 0x80, 0x00];

		/// <summary>
		/// YCbCr 4:2:0 video data blocks for resolution 21, 24 and 34, each at 50 and 60 Hz.
		/// </summary>
		public byte[][] kEdid_420VideoData { get; } =
		[
			[0xE2, 0x0E, 0x60],
			[0xE3, 0x0E, 0x61, 0x60],
			[0xE3, 0x0E, 0x65, 0x60],
			[0xE5, 0x0E, 0x66, 0x65, 0x61, 0x60],
			[0xE4, 0x0E, 0x7D, 0x65, 0x60],
			[0xE7, 0x0E, 0x7E, 0x7D, 0x66, 0x65, 0x61, 0x60],
		];

		/// <summary>
		/// HDR static metadata: traditional SDR and SMPTE ST 2084, static metadata type 1.
		/// </summary>
		public byte[] kEdid_HdmiHDRStaticMetaData { get; } = [0xE3, 0x06, 0x05, 0x01];

		public EdidData()
		{
			kEdid_Detailed_timing = Timing60.Select(ToDetailedTiming).ToArray();
			kEdid_Detailed_timing_50hz = Timing50.Select(ToDetailedTiming).ToArray();
			kEdid_Hv_Screen = Timing60.Select(s => s == null ? new byte[2] : new[] { (byte)60, (byte)(60 * s[11] / s[10]) }).ToArray();
			kEdid_timing_table = DetailedIds.Select(ToTimingRow).ToArray();
		}

		/// <summary>
		/// The unused pattern is a dummy descriptor (tag 10h).
		/// </summary>
		private static byte[] ToDetailedTiming(int[] t)
		{
			if (t == null)
			{
				return [0x00, 0x00, 0x00, 0x10, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00];
			}
			int clock = t[0], ha = t[1], hb = t[2], hfp = t[3], hs = t[4], va = t[5], vb = t[6], vfp = t[7], vs = t[8];
			int hmm = 600, vmm = 600 * t[11] / t[10];
			return
			[
				(byte)clock, (byte)(clock >> 8),
				(byte)ha, (byte)hb, (byte)(((ha >> 8) << 4) | (hb >> 8)),
				(byte)va, (byte)vb, (byte)(((va >> 8) << 4) | (vb >> 8)),
				(byte)hfp, (byte)hs, (byte)(((vfp & 0x0F) << 4) | (vs & 0x0F)),
				(byte)(((hfp >> 8) << 6) | ((hs >> 8) << 4) | ((vfp >> 4) << 2) | (vs >> 4)),
				(byte)hmm, (byte)vmm, (byte)(((hmm >> 8) << 4) | (vmm >> 8)),
				0x00, 0x00, (byte)t[9],
			];
		}

		private byte[] ToTimingRow(byte[] ids)
		{
			var preferred = Timing60[ids[0]];
			int width = preferred[1], height = preferred[5] * ((preferred[9] & 0x80) != 0 ? 2 : 1);
			var row = new byte[10];
			var fitting = Enumerable.Range(1, kEdid_Standard_timing.Length - 1)
				.Where(i => StandardSize(i).Width <= width && StandardSize(i).Height <= height)
				.Reverse().Take(8).Select(i => (byte)i).ToArray();
			fitting.CopyTo(row, 0);
			row[8] = ids[0];
			row[9] = ids[1];
			return row;
		}

		private (int Width, int Height) StandardSize(int id)
		{
			int width = (kEdid_Standard_timing[id][0] + 31) * 8;
			int[][] aspects = [[10, 16], [3, 4], [4, 5], [9, 16]];
			var aspect = aspects[kEdid_Standard_timing[id][1] >> 6];
			return (width, width * aspect[0] / aspect[1]);
		}
	}
}
