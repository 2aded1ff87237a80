/*
 * Static forms of the header decoding and the padding search, taking all of their input as
 * arguments.
 */
using System;

namespace BRIVIRIO.EDIDUnsafe.Loader;

internal static class CTADataBlockHelper
{
  /// <summary>
  /// Steps from offset in 18-byte strides while the position stays below 127. It returns the first
  /// position holding a zero byte, or offset when none does; offset 4 checks 4, 22 and so on up to
  /// 112.
  /// </summary>
  public static int CalculatePaddingStart(int offset, byte[] bytes)
  {
    int paddingStart = offset;
    for (int i = 0; offset + 18 * i < 127; i++)
    {
      if (bytes[offset + i * 18] == 0)
      {
        paddingStart = offset + i * 18;
        break;
      }
    }

    return paddingStart;
  }

  /// <summary>
  /// Tags 1, 2, 4 and 7 are recognised; every other value, 3 included, gives Reserved.
  /// </summary>
  public static CTADataBlockTagCode GetCTADataBlockTag(byte header)
  {
    var tag = Convert.ToString(header, 2).PadLeft(8, '0').Substring(0, 3);
    var res = Convert.ToInt32(tag, 2);
    return res switch {
      1 => CTADataBlockTagCode.AudioData,
      2 => CTADataBlockTagCode.VideoData,
      4 => CTADataBlockTagCode.SpeakerAllocation,
      7 => CTADataBlockTagCode.ExtensionCode,
      _ => CTADataBlockTagCode.Reserved,
    };
  }

  /// <summary>
  /// The low five bits give a payload length of 0 to 31.
  /// </summary>
  public static int GetCTADataBlockLength(byte header)
  {
    var length = Convert.ToString(header, 2).PadLeft(8, '0')
      .Substring(3, 5);
    return Convert.ToInt32(length, 2);
  }
}
