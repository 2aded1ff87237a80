/*
 * Display resolutions whose numeric values serve as byte codes in ResolutionExtension. The gaps at
 * 21 and 24 are the codes ToByte gives for 4:2:0.
 */
namespace BRIVIRIO.EDID.Application;

public enum VICResolution
{
    /// <summary>
    /// Implicit numbering starts at 0, so EDID_2560x1600 is 19.
    /// </summary>
    EDID_800x600,
    EDID_1024x768,
    EDID_720p,
    EDID_1280x768,
    EDID_1280x800,
    EDID_1280x960,
    EDID_1280x1024,
    EDID_1360x768,
    EDID_1366x768,
    EDID_1400x1050,
    EDID_1440x900,
    EDID_1600x900,
    EDID_1600x1200,
    EDID_1680x1050,
    EDID_1080i,
    EDID_1080p,
    EDID_1920x1200,
    EDID_2048x1152,
    EDID_2560x1440,
    EDID_2560x1600,
    EDID_3840x2160_30	= 20,	// RGB/YCbCr-4:4:4
    EDID_3840x2160_60	= 22,	// RGB/YCbCr-4:4:4
    EDID_4096x2160_30	= 23,	// RGB/YCbCr-4:4:4
    EDID_4096x2160_60	= 25,	// RGB/YCbCr-4:4:4
    /// <summary>
    /// Numbering continues from 25, so this is 26, and EDID_3240x1080 ends at 32.
    /// </summary>
    EDID_VESA_720p,
    EDID_VESA_1080p,
    EDID_2560x1080,
    EDID_3440x1440,
    EDID_3840x1600,
    EDID_3840x1080,
    EDID_3240x1080,
    EDID_5120x2160_30 = 33, // RGB/YCbCr-4:4:4
    EDID_5120x2160_60_420 = 34, // YCbCr-4:2:0 only
}
