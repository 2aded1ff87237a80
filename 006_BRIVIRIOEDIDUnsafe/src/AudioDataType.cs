namespace BRIVIRIO.EDIDUnsafe;

/// <summary>
/// The order of these members is the order of their underlying values from 0, so inserting a member
/// shifts every later value.
/// </summary>
public enum AudioDataType
{
  L_PCM, AC_3, MPEG1, MP3, MPEG2, AAC_LC, DTS, ATRAC, OneBitAudio,
  EnhancedAC3, DTS_HD, MAT, DST, WMAPro, MPEG4_HE_AAC, MPEG4_HE_AAC_v2,
  MPEG4_AAC_LC, DRA, MPEG4_HE_AACAndMPEGSurround, MPEG4_AAC_LCAndMPEGSurround,
  MPEG_H_3D_Audio, AC4, L_PCM_3D_Audio, Reserved
}
