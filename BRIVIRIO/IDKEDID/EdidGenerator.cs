namespace BRIVIRIO.IDKEDID
{
	/// <summary>
	/// Builds a 256-byte EDID from the parameters: the base block, then a CTA extension for an HDMI
	/// digital output (for DVI or analog the second block is zero).
	/// </summary>
	public class EdidGenerator
	{
		private EDIDCommon Common { get; } = new EDIDCommon
		{
			model_name = System.Text.Encoding.ASCII.GetBytes("EDID"),
			year_of_manufacture = 2024,
			week_of_manufacture = 1,
			product_code = [0x01, 0x00],
			serial_code = [0x01, 0x01],
		};

		public void GenerateEdidData(ref byte[] edid, EDIDParameter parameter)
		{
			if (edid == null || edid.Length != 256)
			{
				Array.Resize(ref edid, 256);
			}

			var block0 = new EdidBlock0();
			block0.SetEdidCommonSetting(Common);
			var extension = parameter.hdmi_mode != CONST.EDID_HDMI_MODE_DVI && parameter.analog_mode != CONST.EDID_ANALOG_MODE_ANALOG
				? CONST.edid_extension_block_flag.EDID_EXTENSION_BLOCK_FLAG_ON
				: CONST.edid_extension_block_flag.EDID_EXTENSION_BLOCK_FLAG_OFF;
			block0.GenerateEdidBlock0(ref edid, parameter.resolution, (byte)extension, parameter.analog_mode, parameter.vertical_freq, parameter.screen_size_adjust);

			if (extension == CONST.edid_extension_block_flag.EDID_EXTENSION_BLOCK_FLAG_ON)
			{
				new EdidExtensionBlock().GenerateEdidExtensionBlock(ref edid, parameter, 1);
			}
			else
			{
				Array.Clear(edid, 128, 128);
			}
		}
	}

	/// <summary>
	/// The static front door of the generator: EdidInitialize sets the default parameters (1080p
	/// 60 Hz HDMI, 8-bit colour, 2-channel L-PCM up to 48 kHz) and MakeEdidData builds them.
	/// </summary>
	public static class BRIVIRIOEdid
	{
		private static EdidGenerator Generator { get; } = new EdidGenerator();
		private static EDIDParameter DefaultParameter { get; set; }

		public static void EdidInitialize()
		{
			DefaultParameter = new EDIDParameter
			{
				resolution = EdidResolution.EDID_1080P,
				hdmi_mode = CONST.EDID_HDMI_MODE_HDMI,
				analog_mode = CONST.EDID_ANALOG_MODE_DEGITAL,
				vertical_freq = CONST.EDID_VERTICAL_FREQ_60HZ,
				color_depth = EdidColorDepth.DEPTH_8BIT,
				audio_support = 1,
				audio_param = { audio_channel = 2, audio_speaker = 0x0001, audio_pcm = 3 },
				physical_address = 0x1000,
				hdr_support = 0,
				screen_size_adjust = CONST.SCREENSIZE_EDID_ADJUST_DISABLE,
			};
		}

		public static void MakeEdidData(ref byte[] edid)
		{
			if (DefaultParameter == null)
			{
				EdidInitialize();
			}
			Generator.GenerateEdidData(ref edid, DefaultParameter);
		}
	}
}
