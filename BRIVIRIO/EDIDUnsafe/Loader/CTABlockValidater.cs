/*
 * Checks the CTA extension block of a 256-byte image in four parts, in the same order as the
 * loader: header, data blocks, detailed timings, then the checksum byte. Each part is checked on
 * its own sub-array. Any error it returns is shifted by that part's start in the block plus 129.
 * Only video and audio data blocks are checked entry by entry. Every other tag is stepped over by
 * its length, using the header parsing in CTADataBlockHelper.
 */
using System;
using System.Linq;
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDUnsafe.Loader;

/// <summary>
/// Validation walks the same layout as CTABlockLoader and returns the first ByteConvertError found,
/// moved to its position in the full image, or null when nothing is wrong.
/// </summary>
internal class CTABlockValidater
{
  public ByteConvertError ValidateBytes(byte[] edidBytes)
  {
    ByteConvertError error = null;

    error = ValidateCTAHeader(edidBytes.Skip(128).Take(4).ToArray());
    // The shift pattern is 129 plus the part's start within the block. The header starts at 0, so
    // 129. The data blocks start at 4, so 133. The timings start at the offset, so 129 + offset.
    // The checksum is at 127, so 256.
    if (error != null) return error.CreateAddOffsetPosition(128 + 1);
    // Reading byte 130 throws for input shorter than 131 bytes, and the checksum read at byte 255
    // needs the full 256.
    var dataBlockLength = edidBytes[130];
    // This matches the loader's span, from byte 132 for offset - 4 bytes. An offset below 4 makes
    // Take receive a negative count, which yields an empty array.
    error = ValidateDataBlocks(edidBytes.Skip(132).Take(dataBlockLength - 4).ToArray());
    if (error != null) return error.CreateAddOffsetPosition(128 + 5);

    // Only descriptors up to the first slot that starts with a 0 byte are validated, so the
    // padding is not checked as timings.
    int paddingStart =
      CTADataBlockHelper.CalculatePaddingStart(dataBlockLength, edidBytes.Skip(128).ToArray());
    // The helper gets the block from byte 128, so paddingStart is relative to the block. For
    // example, with offset 40, a nonzero byte at 40 and a zero at 58, the span is 18 bytes, one
    // descriptor. If no slot starts with 0, the helper returns the offset itself and no timings
    // are checked.
    error = ValidateCTADetailedTimingDescription(
      edidBytes.Skip(128 + dataBlockLength).Take(paddingStart - dataBlockLength).ToArray());
    if (error != null)
      return error.CreateAddOffsetPosition(128 + 1 + dataBlockLength);

    error = ValidateCheckSum(edidBytes[256 - 1]);
    if (error != null) return error.CreateAddOffsetPosition(128 + 128);
    return null;
  }

  private ByteConvertError ValidateCTAHeader(byte[] bytes)
  {
    var header = CTABlockHeader.Create(bytes);
    if (!header.ValidateValid())
    {
      string portnyName = header.IllegalProperties().First();
      var all = header.GetBytePositionOfProperty(portnyName).ToList();
      var validatedValues = header.GetBytesOfProperty(portnyName).ToList();
      return new ByteConvertError(all, portnyName, validatedValues);
    }

    return null;
  }

  private ByteConvertError ValidateDataBlocks(byte[] bytes)
  {
    int processedBytesCount = 0;
    int blockIndex = 0;
    while (processedBytesCount < bytes.Length)
    {
      CTADataBlockTagCode tag = CTADataBlockHelper.GetCTADataBlockTag(bytes[processedBytesCount]);
      // Capping the length at the remaining bytes keeps the slice inside the array. Each pass
      // advances at least one byte, so the loop always ends.
      int dataBlockDescriptorsLength = Math.Min(
        CTADataBlockHelper.GetCTADataBlockLength(bytes[processedBytesCount]),
        bytes.Length - processedBytesCount - 1);
      var dataBlockDescriptorsBytes = bytes.Skip(processedBytesCount)
        .Take(dataBlockDescriptorsLength + 1)
        .ToArray();

      ByteConvertError error = null;
      switch (tag)
      {
        case CTADataBlockTagCode.VideoData:
          error = ValidateVideoDataBlock(dataBlockDescriptorsBytes, blockIndex,
            dataBlockDescriptorsLength);
          if (error != null) return error;
          //1 : Header Length
          processedBytesCount += 1 + dataBlockDescriptorsLength;
          break;
        case CTADataBlockTagCode.AudioData:
          error = ValidateAudioDataBlock(dataBlockDescriptorsBytes, blockIndex,
            dataBlockDescriptorsLength);
          if (error != null) return error;
          //1 : Header Length
          processedBytesCount += 1 + dataBlockDescriptorsLength;
          break;
        default:
          //1 : Header Length
          processedBytesCount += 1 + dataBlockDescriptorsLength;
          break;
      }

      blockIndex++;
    }

    return null;
  }

  private ByteConvertError ValidateCTADetailedTimingDescription(byte[] bytes)
  {
    // Only whole 18-byte descriptors are checked. For example, 40 bytes gives 2 descriptors, and
    // the last 4 bytes are not looked at.
    for (int i = 0; i <= bytes.Length / 18 - 1; i++)
    {
      var data = DetailedTimingDefinition.Create(bytes.Skip(0 + i * 18).Take(18).ToArray());
      if (!data.ValidateValid())
      {
        string portnyName = data.IllegalProperties().First();
        var all = data.GetBytePositionOfProperty(portnyName).ToList();
        var validatedValues = data.GetBytesOfProperty(portnyName).ToList();
        // The error is named by the 1-based descriptor number rather than by the failing property.
        return new ByteConvertError(all, $"Detailed Timing{i + 1}", validatedValues);
      }
    }

    return null;
  }

  private ByteConvertError ValidateVideoDataBlock(byte[] dataBlockDescriptorsBytes, int blockIndex,
    int length)
  {
    for (int i = 0; i <= length - 1; i++)
    {
      // The header byte is dropped, so entry i sits at bytes[i].
      var bytes = dataBlockDescriptorsBytes.Skip(0 + 1).ToArray();
      VideoData data = (VideoData)VideoData.Create(new byte[] {bytes[i]});
      if (!data.ValidateValid())
      {
        string portnyName = data.IllegalProperties().First();
        var all = data.GetBytePositionOfProperty(portnyName).ToList();
        var validatedValues = data.GetBytesOfProperty(portnyName).ToList();
        return new ByteConvertError(all, portnyName, validatedValues);
      }
    }

    return null;
  }

  private ByteConvertError ValidateAudioDataBlock(byte[] dataBlockDescriptorsBytes, int blockIndex,
    int length)
  {
    // Audio entries are 3 bytes each. A payload length of 7 gives 2 entries, and its last byte is
    // not checked.
    for (int i = 0; i <= length / 3 - 1; i++)
    {
      var bytes = dataBlockDescriptorsBytes.Skip(0 + 1 + i * 3).Take(3).ToArray();

      AudioData data = (AudioData)AudioData.Create(bytes);
      if (!data.ValidateValid())
      {
        string portnyName = data.IllegalProperties().First();
        var all = data.GetBytePositionOfProperty(portnyName).ToList();
        var validatedValues = data.GetBytesOfProperty(portnyName).ToList();
        return new ByteConvertError(all, portnyName, validatedValues);
      }
    }

    return null;
  }

  private ByteConvertError ValidateCheckSum(byte value)
  {
    var checksum = CheckSum.Create(value);
    if (!checksum.ValidateValid())
    {
      string portnyName = checksum.IllegalProperties().First();
      var all = checksum.GetBytePositionOfProperty(portnyName).ToList();
      var validatedValues = checksum.GetBytesOfProperty(portnyName).ToList();
      return new ByteConvertError(all, portnyName, validatedValues);
    }

    return null;
  }
}
