/*
 * Defines numeric codes for display resolutions, extension-block video modes, colour depths,
 * refresh rates and pixel clock rates as byte or int constants in five classes. Nothing here holds
 * state or computes, so each value matters only where it is compared or stored.
 */
namespace BRIVIRIO.IDKEDID
{
    /// <summary>
    /// Resolution codes run from 0 through 34 with no gaps, and the trailing comments give each
    /// pixel size. Up to 25 the codes rise roughly with width, while 26 to 34 add further sizes out
    /// of that order.
    /// </summary>
    public class EdidResolution
    {
        public const byte EDID_SVGA = 0; /* 800 X 600 */
        public const byte EDID_XGA = 1; /* 1024 X 768 */
        public const byte EDID_720p = 2; /* 1280 X 720 */
        public const byte EDID_WXGA_1280x768 = 3; /* 1280 X 768 */
        public const byte EDID_WXGA_1280x800 = 4; /* 1280 X 800 */
        public const byte EDID_QVGA = 5; /* 1280 X 960 */
        public const byte EDID_SXGA = 6; /* 1280 X 1024 */
        public const byte EDID_WXGA_1360x768 = 7; /* 1360 X 768 */
        public const byte EDID_WXGA_1366x768 = 8; /* 1366 X 768 */
        public const byte EDID_SXGAPLUS = 9; /* 1400 X 1050 */
        public const byte EDID_WXGAPLUS = 10; /* 1440 x 900 */
        public const byte EDID_WXGAPLUSPLUS = 11; /* 1440 X 1080*/
        public const byte EDID_UXGA = 12; /* 1600 X 1200 */
        public const byte EDID_WSXGAPLUS = 13; /* 1680 X 1050 */
        /// <summary>
        /// 1080I and 1080P share the 1920 x 1080 size, so pixel size alone does not pick a single
        /// code, as with the three 3840 x 2160 codes below.
        /// </summary>
        public const byte EDID_1080I = 14; /* 1920 X 1080 */
        public const byte EDID_1080P = 15; /* 1920 X 1080 */
        public const byte EDID_WUXGA = 16; /* 1920 X 1200 */
        public const byte EDID_QWXGA = 17; /* 2048 X 1152 */
        public const byte EDID_WQHD = 18; /* 2560 X 1440 */
        public const byte EDID_WQXGA = 19; /* 2560 X 1600 */
        public const byte EDID_2160p_30 = 20; /* 3840 X 2160 */
        public const byte EDID_2160p_60_420 = 21; /* 3840 X 2160 */
        public const byte EDID_2160p_60_444 = 22; /* 3840 X 2160 */
        public const byte EDID_4096x2160_30 = 23; /* 4096 x 2160 */
        public const byte EDID_4096x2160_60_420 = 24; /* 4096 x 2160 */
        public const byte EDID_4096x2160_60_444 = 25; /* 4096 x 2160 */
        /// <summary>
        /// VESA_720p repeats the 1280 x 720 size of code 2 under a separate value, and VESA_1080p
        /// likewise repeats 1920 x 1080.
        /// </summary>
        public const byte EDID_VESA_720p = 26; /* 1280 x 720 */
        public const byte EDID_VESA_1080p = 27; /* 1920 x 1080 */
        public const byte EDID_UWFHD = 28; /* 2560 x 1080 */
        public const byte EDID_UWQHD = 29; /* 3440 x 1440 */
        public const byte EDID_UWQHDPLUS = 30; /* 3840 x 1600 */
        public const byte EDID_DFHD = 31; /* 2560 x 720 */
        public const byte EDID_3240x1080_3_1 = 32; /* 3240x1080 - 48:19 - 3:1*/
        public const byte EDID_5120x2160_30 = 33; /* 5120 X 2160 */
        public const byte EDID_5120x2160_60_420 = 34; /* 5120 X 2160 */
    }

    public class EdidExtensionBlockResolution
    {
        /// <summary>
        /// Zero marks an unused entry, and codes 1 to 12 form the 60 Hz-family modes.
        /// </summary>
        public const byte HDMI_EDID_UNUSED = 0;
        public const byte HDMI_EDID_480p = 1;
        public const byte HDMI_EDID_720p = 2;
        public const byte HDMI_EDID_1080i = 3;
        public const byte HDMI_EDID_1080p = 4;
        public const byte HDMI_EDID_2160p30 = 5;
        public const byte HDMI_EDID_2160p60_420 = 6;
        public const byte HDMI_EDID_2160p60_444 = 7;
        public const byte HDMI_EDID_4K30 = 8;
        public const byte HDMI_EDID_4K60_420 = 9;
        public const byte HDMI_EDID_4K60_444 = 10;
        public const byte HDMI_EDID_5K30 = 11;
        public const byte HDMI_EDID_5K60_420 = 12;

        /// <summary>
        /// Each 50 Hz code equals this offset plus the code of its counterpart above. For example,
        /// 480p is 1 so 480p_50 is 101, and 2160p30 is 5 so 2160p_25 is 105. The offset value
        /// itself names no mode.
        /// </summary>
        public const byte OFFSET_EXT_HDMI_EDID_50HZ = 100;
        public const byte EXT_HDMI_EDID_480p_50 = 101;
        public const byte EXT_HDMI_EDID_720p_50 = 102;
        public const byte EXT_HDMI_EDID_1080i_50 = 103;
        public const byte EXT_HDMI_EDID_1080p_50 = 104;
        public const byte EXT_HDMI_EDID_2160p_25 = 105;
        public const byte EXT_HDMI_EDID_2160p_50_420 = 106;
        public const byte EXT_HDMI_EDID_2160p_50_444 = 107;
        public const byte EXT_HDMI_EDID_4K_25 = 108;
        public const byte EXT_HDMI_EDID_4K_50_420 = 109;
        public const byte EXT_HDMI_EDID_4K_50_444 = 110;
        public const byte EXT_HDMI_EDID_5K_25 = 111;
        public const byte EXT_HDMI_EDID_5K_50_420 = 112;
    }

    public class EdidColorDepth
    {
        /// <summary>
        /// These values are indices rather than bit counts: 10-bit is 1 and 16-bit is 3.
        /// </summary>
        public const byte DEPTH_8BIT = 0;
        public const byte DEPTH_10BIT = 1;
        public const byte DEPTH_12BIT = 2;
        public const byte DEPTH_16BIT = 3;
    }

    public static class EdidFrequency
    {
        /// <summary>
        /// Each value is 100 times the hertz figure in its name, so 60 Hz is stored as 6000.
        /// </summary>
        public const int VFREQ_60HZ = 6000;
        public const int VFREQ_50HZ = 5000;
    }

    public static class EdidPixelClock
    {
        /// <summary>
        /// Rates are indices from 0 to 6 with 0 for unknown, not megahertz figures, so 300 MHz is
        /// stored as 2.
        /// </summary>
        public const int PIXEL_RATE_UNKNOWN = 0;
        public const int PIXEL_RATE_170MHZ = 1;
        public const int PIXEL_RATE_300MHZ = 2;
        public const int PIXEL_RATE_320MHZ = 3;
        public const int PIXEL_RATE_340MHZ = 4;
        public const int PIXEL_RATE_400MHZ = 5;
        public const int PIXEL_RATE_600MHZ = 6;
    }

}
