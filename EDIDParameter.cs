/// <summary>
/// Per-output settings; the enum lists in the summaries give the values the block builders compare
/// against.
/// </summary>
public class EDIDParameter
{
	/// <summary>
	/// EDID_RESOLUTION_TEST=1,
	/// EDID_RESOLUTION_TEST_H1=2,
	/// EDID_RESOLUTION_720_YS=7,
	/// EDID_RESOLUTION_480_I=9,
	/// EDID_RESOLUTION_480_480P=11,
	/// EDID_RESOLUTION_540_576I=12,
	/// EDID_RESOLUTION_576_576P=14,
	/// EDID_RESOLUTION_480_FHD=16,
	/// EDID_RESOLUTION_480_FHD_H1=18,
	/// EDID_RESOLUTION_480_FHD_H3=20
	/// </summary>
	public byte resolution { get; set; }

	/// <summary>
	/// EDID_EXT_RESOLUTION_720_60P=7,
	/// EDID_EXT_RESOLUTION_480_60I=9,
	/// EDID_EXT_RESOLUTION_540_60I=12,
	/// EDID_EXT_RESOLUTION_480_4_3=16,
	/// EDID_EXT_RESOLUTION_480_16_9=17,
	/// EDID_EXT_RESOLUTION_540_FHD=19,
	/// EDID_EXT_RESOLUTION_480_FHD_H1=21,
	/// EDID_EXT_RESOLUTION_480_FHD_H3=23,
	/// </summary>
	public byte ext_resolution { get; set; }

	/// <summary>
	/// EDID_HDMI_MODE_DVI,
	/// EDID_HDMI_MODE_HDMI,
	/// EDID_HDMI_MODE_HDMI_20
	/// </summary>
	public byte hdmi_mode { get; set; }

	/// <summary>
	/// EDID_ANALOG_MODE_DEGITAL,
	/// EDID_ANALOG_MODE_ANALOG
	/// </summary>
	public byte analog_mode { get; set; }

	/// <summary>
	/// EDID_VERTICAL_FREQ_50HZ = 5000,
	/// EDID_VERTICAL_FREQ_60HZ = 6000
	/// </summary>
	public short vertical_freq { get; set; }

	/// <summary>
	/// EDID_COLOR_DEPTH_LEINCLOR,
	/// EDID_COLOR_DEPTH_RGB,
	/// EDID_COLOR_DEPTH_DC_30bit,
	/// EDID_COLOR_DEPTH_DC_36bit,
	/// EDID_COLOR_DEPTH_DC_48bit
	/// </summary>
	public byte color_depth { get; set; }

	/// <summary>
	/// Created eagerly so callers can set audio fields without allocating first.
	/// </summary>
	public EDIDAudioParameter audio_param { get; set; } = new EDIDAudioParameter();

	public byte audio_support { get; set; }

	/// <summary>
	/// Stored as an int; how it is packed is up to the code that reads it.
	/// </summary>
	public int physical_address { get; set; }
	
	/// <summary>
	/// HDR_SETTING_ENABLE = 1
	/// HDR_SETTING_DISABLE = 0
	/// </summary>
	public byte hdr_support { get; set; }
	
	/// <summary>
	/// SCREENSIZE_EDID_ADJUST_ENABLE = 1
	/// SCREENSIZE_EDID_ADJUST_DISABLE = 0
	/// </summary>
	public byte screen_size_adjust { get; set; }
}
