/*
 * Builds the 128-byte EDID base block in the caller's buffer from one row of the resolution timing
 * table plus stored identity data. SetEdidModelName and SetEdidCommonSetting fill private state
 * (model name, product codes, manufacture week and year). GenerateEdidBlock0 later copies that
 * state into the block, so those two must run before it. GenerateEdidBlock0 then writes the
 * header, vendor and basic parameters, timings and descriptors section by section. It finishes by
 * setting the extension flag and then the checksum.
 */
using System;
using System.Buffers;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BRIVIRIO.IDKEDID
{
	internal class EdidBlock0 : EdidBlockBase
	{
		#region Methods
		public void GenerateEdidBlock0(ref byte[] edid, byte resolution, byte extension, byte analog, short v_freq, byte screen_size_adjust)
		{
			// An analog input forces the extension flag off, so an analog EDID is always written
			// as a single block, whatever extension value the caller passed.
			if(analog == CONST.EDID_ANALOG_MODE_ANALOG)
			{
				extension = (byte)CONST.edid_extension_block_flag.EDID_EXTENSION_BLOCK_FLAG_OFF;
			}
			ByteArrayHelper.Fill(edid, 0, 0x80);

			SetEdidCommonBlock(ref edid, analog);

			// Element 8 of the timing row is the primary detailed-timing id, used here for screen
			// size, established timing and the first detailed descriptor. This runs after
			// SetEdidCommonBlock so it overwrites the size bytes that the basic-parameter copy put
			// at 21 and 22.
			if (screen_size_adjust == CONST.SCREENSIZE_EDID_ADJUST_ENABLE) SetScreenSize(ref edid, EdidData.kEdid_timing_table[resolution][8]);

			SetEstablishedTiming(ref edid, EdidData.kEdid_timing_table[resolution][8], v_freq);

			// The whole row is passed, but SetStandardTiming reads only its first eight entries,
			// one standard-timing id per slot.
			SetStandardTiming( ref edid, EdidData.kEdid_timing_table[resolution].AsSpan().ToArray(), v_freq);

			// The slice starts at byte 54, so detailed slot 0 lands at 54 and slot 1 at 54 + 18 =
			// 72.
			var dtd_space = edid.AsSpan(DETAILED_ADDR);
			SetDetailedTiming( dtd_space, 0, EdidData.kEdid_timing_table[resolution][8], v_freq);
			SetDetailedTiming( dtd_space, 1, EdidData.kEdid_timing_table[resolution][9], v_freq);

			SetDescriptorBlock(edid, resolution);

			edid[EXTENSION_FLAG_ADDR] = extension;

			// The checksum covers bytes 0 to 126, so it must be computed last, after the extension
			// flag at 126 is written.
			edid[CHECKSUM_ADDR]       = CalculateEDIDCheckSum(edid);
		}
		public void SetEdidModelName(byte[] modelName)
		{
			// Starts from 13 spaces so unused positions stay space-padded. For example, name "ABC"
			// gives 'A', 'B', 'C', 0x0A, then nine spaces. A name of 13 or more bytes is cut to 13
			// with no 0x0A.
			EdidModelName = Enumerable.Repeat((byte)' ', EDID_MODELNAME_MAX).ToArray();
			// A null name counts as length zero, giving 0x0A followed by twelve spaces.
			byte cnt = (modelName == null) ? (byte)0 : (byte)string.Join("", modelName.Select(s => (char)s)).Length ;
			if(EDID_MODELNAME_MAX < cnt) cnt = EDID_MODELNAME_MAX;
			for (byte i=0; i<cnt; i++)
			{
				EdidModelName[i] = modelName[i];
			}
			if(cnt < EDID_MODELNAME_MAX)
			{
				EdidModelName[cnt] = 0x0a;
			}
		}
		public void SetEdidCommonSetting(EDIDCommon common)
		{
			SetEdidModelName(common.model_name);
			// The year is kept as an offset from 1990, so 2020 becomes 30. SetEdidCommonBlock
			// writes this byte unchanged at address 17.
			EDIDCommon.year_of_manufacture = (byte)(common.year_of_manufacture - 1990);
			EDIDCommon.week_of_manufacture = common.week_of_manufacture;
			// Copies element by element, so common.product_code and serial_code must each hold at
			// least two entries.
			EDIDCommon.product_code[0] = common.product_code[0];
			EDIDCommon.product_code[1] = common.product_code[1];
			EDIDCommon.serial_code[0] = common.serial_code[0];
			EDIDCommon.serial_code[1] = common.serial_code[1];
		}
		private void SetEdidCommonBlock(ref byte[] edid, byte analogMode) 
		{
			// 000 HEADER
			Array.Copy(EdidData.EdidHeader, 0, edid, 0, VENDER_ADDR);
			// 008 VENDER
			Array.Copy(EdidData.EdidVendor, 0, edid, VENDER_ADDR, PRODUCT_ID_ADDR_L - VENDER_ADDR);
			// 010	PRODUCT ID 
			edid[PRODUCT_ID_ADDR_H] = EDIDCommon.product_code[1];
			// Byte 10 takes product_code[0] and byte 11 takes product_code[1].
			edid[PRODUCT_ID_ADDR_L] = EDIDCommon.product_code[0];
			// 012	SERIAL NUMBER
			edid[SERIAL_NUMBER_ADDR_LL] = 0x01;
			// The four serial-number bytes are fixed 0x01 values; EDIDCommon.serial_code is not
			// read here.
			edid[SERIAL_NUMBER_ADDR_LH] = 0x01;
			edid[SERIAL_NUMBER_ADDR_HL] = 0x01;
			edid[SERIAL_NUMBER_ADDR_HH] = 0x01;
			// 016 WEEK OF MANUFACTURE
			edid[WEEK_OF_MANUFACTURE_ADDR] = EDIDCommon.week_of_manufacture;
			// 017 YEAR OF MANUFACTURE
			edid[YEAR_OF_MANUFACTURE_ADDR] = (byte)EDIDCommon.year_of_manufacture;
			// 018:034 VERSION:BASIC PARAM:COLOR CHAR
			Array.Copy(EdidData.EdidBasicParam, 0, edid, VERSION_ADDR, (ESTABLISHED_ADDR - VERSION_ADDR));
			//  input definition
			if (analogMode == CONST.EDID_ANALOG_MODE_ANALOG)	
				edid[INPUT_DEFINITION_ADDR] = (byte)CONST.edid_input_definition.EDID_INPUT_DEFINITION_ANALOG_20;
		}
		private void SetEstablishedTiming(ref byte[] edid , byte detailed_id, short v_freq)
		{
			byte   mode;
			// Set 50hz to Established timing FALSE
			if(v_freq == CONST.EDID_VERTICAL_FREQ_50HZ)
			{
				ByteArrayHelper.Copy(edid.AsSpan(ESTABLISHED_ADDR), EdidData.kEdid_Established_unused, 3);
				return;
			}
			// Set Established timing
			byte id          = detailed_id;
			// Horizontal active pixels take their low 8 bits from descriptor byte 2 and their high
			// 4 bits from the upper nibble of byte 4. Vertical uses bytes 5 and 7 the same way.
			var  h_pix       = (short)(((EdidData.kEdid_Detailed_timing[id][0x04] & 0xF0)<<4) | EdidData.kEdid_Detailed_timing[id][0x02]);
			var  v_res       = (short)(((EdidData.kEdid_Detailed_timing[id][0x07] & 0xF0)<<4) | EdidData.kEdid_Detailed_timing[id][0x05]);
			var  resolution  = h_pix * v_res;
			// The pixel count picks one of four three-byte patterns. For example, 1920x1080 =
			// 2,073,600, which is at least 1,310,720, so mode 3; exactly 1024x768 gives mode 2;
			// 640x480 gives mode 0.
			if (resolution >= (1280 * 1024))
			{
				mode = 0x03;
			}
			else if(resolution >= (1024 * 768))
			{ 
				mode = 0x02;
			}
			else if(resolution >= (800 *  600))
			{
				mode = 0x01;
			}
			else
			{
				mode = 0x00;
			}
			Array.Copy(EdidData.kEdid_Established_timing[mode], 0, edid, ESTABLISHED_ADDR, 3);
		}
		private void SetStandardTiming(ref byte[] edid, byte[] standard_table, short v_freq)
		{
			var std_cnt      = 8;
			// v_freq is in hundredths of a hertz, so 6000 gives 60 and 5000 gives 50.
			byte freq = (byte)(v_freq / 100);
			byte[] std;

			// Below 60 Hz all eight slots get table entry 0 and no refresh bits are added.
			if (freq < 60)
			{
				// 50hz: Set all standard 0x01:0x01
				std = EdidData.kEdid_Standard_timing[0];
				for (byte i=0; i<std_cnt; i++)
				{
					var j = STANDARD_ADDR + i*2;
					Array.Copy(std, 0, edid, j, 2);
				}
			}
			else
			{
				if (freq > 123)
				{
					// Capping at 123 keeps freq - 60 at most 63, so it fits the six low bits of
					// the slot's second byte.
					freq = 123;
				}

				for (byte i=0; i<std_cnt; i++)
				{
					var st = standard_table[i];
					std = EdidData.kEdid_Standard_timing[st];
					var j = STANDARD_ADDR +  i*2;
					Array.Copy(std, 0, edid, j, 2);
					// Entry 0 keeps its table bytes unchanged. Other entries OR in freq - 60, so
					// 75 Hz adds 15 and 60 Hz adds 0.
					if (st != 0)
					{
						edid[STANDARD_ADDR + i*2 + 1] |= (byte)(freq - 60);
					}
				}
			}
		}
		private void SetDetailedTiming(Span<byte> edid, byte detailed_no, byte  detailed_id, short v_freq)
		{
			if(1 < detailed_no)
			{
				// Only two detailed slots are written here, so any larger number is treated as
				// slot 1.
				detailed_no = 1;
			}
			var dt_no = (byte)(18*detailed_no);
			byte[] detail;
			// 50 Hz uses a separate table indexed by the same id; every other frequency uses the
			// default table.
			if (v_freq == CONST.EDID_VERTICAL_FREQ_50HZ)
			{
				detail = EdidData.kEdid_Detailed_timing_50hz[detailed_id];
			}
			else
			{
				detail = EdidData.kEdid_Detailed_timing[detailed_id];
			}
			ByteArrayHelper.Copy(edid.Slice(dt_no), detail, 18);
		}
		private void SetDescriptorBlock(Span<byte> edid, byte resolution)
		{
			// Descriptor Block signature
			ByteArrayHelper.Copy(edid.Slice(DESCRIPTOR_3_ADDR), EdidData.kEdid_Descriptor_MonitorName, 18);
			// The name goes 5 bytes into descriptor 3, right after the template's header, filling
			// addresses 95 to 107.
			ByteArrayHelper.Copy(edid.Slice(DESCRIPTOR_3_ADDR + DESCRIPTOR_HEADER_OFFSET), EdidModelName, EDID_MODELNAME_MAX);

			ByteArrayHelper.Copy(edid.Slice(DESCRIPTOR_4_ADDR), EdidData.kEdid_Descriptor_RangeLimits, 18);

			//Set MAX Pixelrate
			var pr = GetMaximumPixelRate(resolution);
			byte rate;
			switch(pr)
			{
				case EdidPixelClock.PIXEL_RATE_170MHZ:		rate =  17; break;
				case EdidPixelClock.PIXEL_RATE_300MHZ:		rate =  30; break;
				case EdidPixelClock.PIXEL_RATE_320MHZ: case EdidPixelClock.PIXEL_RATE_340MHZ:
				case EdidPixelClock.PIXEL_RATE_400MHZ: case EdidPixelClock.PIXEL_RATE_600MHZ:
															rate =  60; break;
				default:									rate =   0; break;
			}
			// Written at 117, which is byte 9 of the range-limits descriptor, in 10 MHz units. So
			// 17 means 170 MHz and 30 means 300 MHz, the 320 to 600 MHz classes are all capped at
			// 60, and an unknown resolution gives 0.
			edid[MAX_PIXELRATE_ADDR] = rate;			
		}

		private static byte IsInterlaceDetailed(byte detailed_id)
		{
			// Returns 1 if the id is one of the three listed modes, otherwise 0, as a byte rather
			// than a bool.
			byte retval   = Convert.ToByte(false);

			// 540_576I
			if (
				detailed_id == (byte)CONST.edid_detailed_e.EDID_DETAILED_768_576I_50hz_4_3
				|| detailed_id == (byte)CONST.edid_detailed_e.EDID_DETAILED_768_576I_50hz_16_9
				// 480_FHD_H2
				|| detailed_id == (byte)CONST.edid_detailed_e.EDID_DETAILED_1920_1035I_60hz_16_9
			)
			{
				retval = Convert.ToByte(true);
			}
			return retval;
		}

		/// <summary>
		/// Maps a resolution id to a pixel-clock class in four groups. Any id not listed yields
		/// PIXEL_RATE_UNKNOWN, which SetDescriptorBlock turns into 0.
		/// </summary>
		private static byte GetMaximumPixelRate(byte resolution)
		{
			byte rate;
			switch(resolution)
			{
				case EdidResolution.EDID_SVGA:
				case EdidResolution.EDID_XGA:
				case EdidResolution.EDID_720p:
				case EdidResolution.EDID_WXGA_1280x768:
				case EdidResolution.EDID_WXGA_1280x800:
				case EdidResolution.EDID_QVGA:
				case EdidResolution.EDID_SXGA:
				case EdidResolution.EDID_WXGA_1360x768:
				case EdidResolution.EDID_WXGA_1366x768:
				case EdidResolution.EDID_SXGAPLUS:
				case EdidResolution.EDID_WXGAPLUS:
				case EdidResolution.EDID_WXGAPLUSPLUS:
				case EdidResolution.EDID_UXGA:
				case EdidResolution.EDID_WSXGAPLUS:
				case EdidResolution.EDID_1080I:
				case EdidResolution.EDID_1080P:
				case EdidResolution.EDID_WUXGA:
				case EdidResolution.EDID_QWXGA:
				case EdidResolution.EDID_VESA_720p:
				case EdidResolution.EDID_VESA_1080p:
					rate = EdidPixelClock.PIXEL_RATE_170MHZ;
					break;
				case EdidResolution.EDID_WQHD:
				case EdidResolution.EDID_WQXGA:
				case EdidResolution.EDID_2160p_30:
				case EdidResolution.EDID_2160p_60_420:
				case EdidResolution.EDID_4096x2160_30:
				case EdidResolution.EDID_4096x2160_60_420:
				case EdidResolution.EDID_UWFHD:
				case EdidResolution.EDID_DFHD:
				case EdidResolution.EDID_3240x1080_3_1:
					rate = EdidPixelClock.PIXEL_RATE_300MHZ;
					break;
				case EdidResolution.EDID_5120x2160_30:
				case EdidResolution.EDID_5120x2160_60_420:
					rate = EdidPixelClock.PIXEL_RATE_400MHZ;
					break;
				case EdidResolution.EDID_2160p_60_444:
				case EdidResolution.EDID_4096x2160_60_444:
				case EdidResolution.EDID_UWQHD:
				case EdidResolution.EDID_UWQHDPLUS:
					rate = EdidPixelClock.PIXEL_RATE_600MHZ;
					break;
				default:
					rate = EdidPixelClock.PIXEL_RATE_UNKNOWN;
					break;
			}
			return rate;			
		}
		private void SetScreenSize(ref byte[] edid, byte detailed_id)
		{
			// The row is chosen by detailed id, not resolution; its byte 0 goes to 21 and byte 1
			// to 22.
			edid[HV_SCREEN_ADDR_L] = EdidData.kEdid_Hv_Screen[detailed_id][0];
			edid[HV_SCREEN_ADDR_H] = EdidData.kEdid_Hv_Screen[detailed_id][1];
		}

		#endregion

		private EdidData EdidData { get; set; } = new EdidData();

		private EDIDCommon EDIDCommon { get; set; } = new EDIDCommon();

		/// <summary>
		/// All zeros until SetEdidModelName runs; SetDescriptorBlock copies whatever it holds.
		/// </summary>
		private byte[] EdidModelName { get; set; } = new byte[EDID_MODELNAME_MAX];
	}
}
