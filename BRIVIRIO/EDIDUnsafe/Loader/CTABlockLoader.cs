/*
 * Parses the 128-byte CTA extension that follows the base EDID block into the tree held by an
 * EDIDBlock, handing each parsed value to the Dispatcher under a comma-separated path. Load splits
 * bytes 128 to 255 into the four-byte header, the data block collection, the detailed timing
 * descriptors and the checksum byte, in that order. SetDataBlocks walks the collection one header
 * at a time, routing by tag and, for extended tags, by the second byte or the OUI. Each handler
 * appends one node to EDID.CTA.DataBlock before dispatching, and the list is cleared first, so the
 * loop counter doubles as the index of the node just added.
 */
using System;
using System.Linq;
using BRIVIRIO.EDIDUnsafe;
using ValnoLio;

namespace BRIVIRIO.EDIDUnsafe.Loader;

internal class CTABlockLoader
{
  /// <summary>
  /// Offset of the CTA extension within the EDID bytes, directly after the 128-byte base block; its
  /// header takes the first four bytes.
  /// </summary>
  const int CTABlockStart = 128;
  const int CTAHeaderLength = 4;

  /// <summary>
  /// Both collaborators are kept for the loader's lifetime: Load writes nodes into edidBlock's CTA
  /// subtree and sends each parsed value through dispatcher.
  /// </summary>
  public CTABlockLoader(EDIDBlock edidBlock, Dispatcher dispatcher)
  {
    EDID = edidBlock;
    Dispatcher = dispatcher;
  }

  private EDIDBlock EDID { get; set; }

  private Dispatcher Dispatcher { get; set; }

  /// <summary>
  /// Expects at least 256 bytes, since bytes 130 and 255 are indexed directly. Byte 130 gives the
  /// offset within the extension where the detailed timing descriptors begin, so the data blocks
  /// fill the gap after the header. Example: a value of 32 puts the data blocks at 132 to 159 (28
  /// bytes) and the descriptors from 160, taking 95 bytes up to 254 and leaving the checksum at 255
  /// out.
  /// </summary>
  public void Load(byte[] edidBytes)
  {
    int dataBlockLength = edidBytes[130];
    int detailedTimingDescriptionStart = CTABlockStart + dataBlockLength;
    // This is negative when byte 130 is below 4; Take then yields an empty array and no data
    // blocks are read.
    int dataBlockDescriptorsLength = dataBlockLength - CTAHeaderLength;

    SetCTAHeader(edidBytes.Skip(CTABlockStart).Take(CTAHeaderLength).ToArray());
    SetDataBlocks(
      edidBytes.Skip(CTABlockStart + CTAHeaderLength).Take(dataBlockDescriptorsLength).ToArray());
    int dataBlocksLength = 127 - dataBlockLength;
    //(128 + dataBlockLength) からスタートする為に、127から引く
    SetCTADetailedTimingDescription(
      edidBytes.Skip(detailedTimingDescriptionStart).Take(dataBlocksLength).ToArray());
    SetCTACheckSum(edidBytes[256 - 1]);
  }

  /// <summary>
  /// The four raw header bytes are dispatched as one CTABlockHeader under a fixed path.
  /// </summary>
  private void SetCTAHeader(byte[] bytes)
  {
    string fullPath = "EDID,CTABlock,Header";

    var block = CTABlockHeader.Create(bytes);
    Dispatcher.Dispatch(fullPath, block);
  }

  /// <summary>
  /// Consumes the collection as header-plus-payload blocks until every byte has been used.
  /// </summary>
  private void SetDataBlocks(byte[] bytes)
  {
    // Clearing lets blockIndex address the node each handler just appended, because every branch
    // below adds exactly one item per iteration. Descriptors are cleared too, so an empty
    // descriptor region leaves none behind from an earlier load.
    EDID.CTA.DataBlock.ClearBlock();
    EDID.CTA.DetailedTimingDescription.Clear();

    int processedBytesCount = 0;
    int blockIndex = 0;
    while (processedBytesCount < bytes.Length)
    {
      CTADataBlockTagCode tag = GetCTADataBlockTag(bytes[processedBytesCount]);
      // The length is clamped so that a final header claiming more bytes than remain reads only
      // what is left. Example: header 0x47 is tag 2 (video) with length 7, so the slice holds 8
      // bytes and the counter advances by 8. A zero length still advances by one, so the loop
      // always moves on.
      int dataBlockDescriptorsLength = Math.Min(GetCTADataBlockLength(bytes[processedBytesCount]),
        bytes.Length - processedBytesCount - 1);
      var dataBlockDescriptorsBytes = bytes.Skip(processedBytesCount)
        .Take(dataBlockDescriptorsLength + 1)
        .ToArray();

      switch (tag)
      {
        case CTADataBlockTagCode.VideoData:
          SetVideoDataBlock(dataBlockDescriptorsBytes, blockIndex, dataBlockDescriptorsLength);
          //1 : Header Length
          processedBytesCount += 1 + dataBlockDescriptorsLength;
          break;
        case CTADataBlockTagCode.AudioData:
          SetAudioDataBlock(dataBlockDescriptorsBytes, blockIndex, dataBlockDescriptorsLength);
          //1 : Header Length
          processedBytesCount += 1 + dataBlockDescriptorsLength;
          break;
        case CTADataBlockTagCode.VendorSpecific:
          // Vendor-specific blocks get the whole slice, header included, and are routed by their
          // OUI.
          SetVendorSpecificVideoDataBlock(dataBlockDescriptorsBytes, blockIndex);
          //1 : Header Length
          processedBytesCount += 1 + dataBlockDescriptorsLength;
          break;
        case CTADataBlockTagCode.SpeakerAllocation:
          SetSpeakerAllocationDataBlock(dataBlockDescriptorsBytes, blockIndex);
          //1 : Header Length
          processedBytesCount += 1 + dataBlockDescriptorsLength;
          break;
        case CTADataBlockTagCode.ExtensionCode:
          SetExtensionDataBlock(dataBlockDescriptorsBytes, blockIndex, dataBlockDescriptorsLength);
          //1 : Header Length
          processedBytesCount += 1 + dataBlockDescriptorsLength;
          break;
        default:
          SetNotImplementDataBlock(dataBlockDescriptorsBytes, blockIndex);
          //1 : Header Length
          processedBytesCount += 1 + dataBlockDescriptorsLength;
          break;
      }
      foreach (var item in EDID.CTA.DataBlock)
      {
        Console.WriteLine($"BlockIndex:{blockIndex} has {item.Tag}");
      }
      blockIndex++;
    }
  }

  /// <summary>
  /// Reads whole 18-byte descriptors from the region after the data blocks; a trailing remainder
  /// under 18 bytes is ignored, so 95 bytes yield at most five. Parsing stops at the first
  /// descriptor that fails validation, which keeps list position i aligned with the chunk index
  /// used to build the path.
  /// </summary>
  private void SetCTADetailedTimingDescription(byte[] bytes)
  {
    //何もなければ0
    if (bytes.Length < 1) { return; }

    EDID.CTA.DetailedTimingDescription.Clear();

    //18バイト、1単位で区切って見ていく
    for (int i = 0; i <= bytes.Length / 18 - 1; i++)
    {
      //バリデーションを通す
      var data = DetailedTimingDefinition.Create(bytes.Skip(i * 18).Take(18).ToArray());
      if (!data.ValidateValid())
      {
        //バリデーションが通らないのでbreak
        break;
      }

      //バリデーションが通ったらRoot直下はDetailedTimingDescriptionが一つあるはずなのでここで追加する
      EDID.CTA.DetailedTimingDescription.Add();
      string path = EDID.CTA.DetailedTimingDescription[i].GetFullPath();
      Dispatcher.Dispatch(path, data);
    }
  }

  /// <summary>
  /// The checksum byte is dispatched as read; no sum is computed here.
  /// </summary>
  private void SetCTACheckSum(byte value)
  {
    string fullPath = "EDID,CTABlock,CheckSum";

    var block = CheckSum.Create(value);
    Dispatcher.Dispatch(fullPath, block);
  }

  /// <summary>
  /// Each payload byte after the header becomes one VideoData entry. count gives this block a
  /// one-based ordinal among video blocks, so a second video block is named 2. Example: length 3
  /// dispatches bytes 1, 2 and 3 as entries 0 to 2.
  /// </summary>
  private void SetVideoDataBlock(byte[] dataBlockDescriptorsBytes, int blockIndex, int length)
  {
    int count = EDID.CTA.DataBlock.GetBlockCount(typeof(VideoDataBlock)) + 1;
    EDID.CTA.DataBlock.Add(VideoDataBlock.Create(count.ToString()));
    //1byteの単位で処理してしていく
    for (int i = 0; i <= length - 1; i++)
    {
      VideoDataBlock block = (VideoDataBlock)EDID.CTA.DataBlock[blockIndex];
      block.Add();
      var bytes = new byte[] { dataBlockDescriptorsBytes[0 + 1 + i] };

      var data = VideoData.Create(bytes);
      string fullPath = block[i].GetFullPath();
      Dispatcher.Dispatch(fullPath, data);
    }
  }

  /// <summary>
  /// The payload is cut into three-byte descriptors starting after the header, and length is
  /// floored by 3. With length 7, only bytes 1 to 6 are used and byte 7 is dropped.
  /// </summary>
  private void SetAudioDataBlock(byte[] dataBlockDescriptorsBytes, int blockIndex, int length)
  {
    int count = EDID.CTA.DataBlock.GetBlockCount(typeof(AudioDataBlock)) + 1;
    EDID.CTA.DataBlock.Add(AudioDataBlock.Create(count.ToString()));
    //3byteの単位で処理してしていく
    for (int i = 0; i <= length / 3 - 1; i++)
    {
      AudioDataBlock block = (AudioDataBlock)EDID.CTA.DataBlock[blockIndex];
      block.Add();
      var bytes = dataBlockDescriptorsBytes.Skip(0 + 1 + i * 3).Take(3).ToArray();

      var data = AudioData.Create(bytes);
      string fullPath = block[i].GetFullPath();
      Dispatcher.Dispatch(fullPath, data);
    }
  }

  /// <summary>
  /// All bytes after the header go to SpeakerAllocationGroup as one value, dispatched at the
  /// block's own path rather than at a child.
  /// </summary>
  private void SetSpeakerAllocationDataBlock(byte[] dataBlockDescriptorsBytes, int blockIndex)
  {
    int count = EDID.CTA.DataBlock.GetBlockCount(typeof(SpeakerAllocationDataBlock)) + 1;
    EDID.CTA.DataBlock.Add(SpeakerAllocationDataBlock.Create(count.ToString()));
    var bytes = dataBlockDescriptorsBytes.Skip(1).ToArray();

    var data = SpeakerAllocationGroup.Create(bytes);
    string fullPath = EDID.CTA.DataBlock[blockIndex].GetFullPath();
    Dispatcher.Dispatch(fullPath, data);
  }

  /// <summary>
  /// Keeps the raw slice, header included, under a fresh GUID name and dispatches nothing, so such
  /// a block only occupies its index in the list.
  /// </summary>
  private void SetNotImplementDataBlock(byte[] dataBlockDescriptorsBytes, int blockIndex)
  {
    object data = dataBlockDescriptorsBytes;
    EDID.CTA.DataBlock.Add(new EDIDBlockItem(Guid.NewGuid().ToString(), data));
  }

  /// <summary>
  /// Extended-tag blocks carry their sub-type in byte 1, so a slice without a byte 1 is stored raw.
  /// Every value GetExtensionCode can return has a case, so exactly one node is added either way.
  /// </summary>
  private void SetExtensionDataBlock(byte[] dataBlockDescriptorsBytes, int blockIndex, int length)
  {
    if (dataBlockDescriptorsBytes.Length < 2)
    {
      SetNotImplementDataBlock(dataBlockDescriptorsBytes, blockIndex);
      return;
    }

    var extensionCode = GetExtensionCode(dataBlockDescriptorsBytes[1]);
    switch (extensionCode)
    {
      case ExtensionCode.VendorSpecificVideoData:
        SetVendorSpecificVideoDataBlock(dataBlockDescriptorsBytes, blockIndex);
        break;
      case ExtensionCode.VideoCapability:
        SetVideoCapabilityBlock(dataBlockDescriptorsBytes, blockIndex);
        break;
      case ExtensionCode.Colorimetry:
        SetColorimetryBlock(dataBlockDescriptorsBytes, blockIndex);
        break;
      case ExtensionCode.YCbCr420Capability:
        SetYCbCr420CapabilityBlock(dataBlockDescriptorsBytes, blockIndex, length);
        break;
      case ExtensionCode.YCbCr420VideoData:
        SetYCbCr420VideoDataBlock(dataBlockDescriptorsBytes, blockIndex, length);
        break;
      case ExtensionCode.HDRStaticMetadata:
        SetHDRStaticMetadataDataBlock(dataBlockDescriptorsBytes, blockIndex);
        break;
      case ExtensionCode.Reserved:
        SetNotImplementDataBlock(dataBlockDescriptorsBytes, blockIndex);
        break;
    }
  }

  /// <summary>
  /// Bytes 1 to 3 hold the OUI, which GetIEEEOUI turns into an upper-case hex string. Only the two
  /// listed values are parsed; anything else, including a slice too short for three digits, is
  /// stored raw.
  /// </summary>
  private void SetVendorSpecificVideoDataBlock(byte[] dataBlockDescriptorsBytes, int blockIndex)
  {
    var ieeeOUI = GetIEEEOUI(dataBlockDescriptorsBytes.Skip(1).Take(3).ToArray());

    switch (ieeeOUI)
    {
      case "000C03":
        SetHDMI14bVendorBlock(dataBlockDescriptorsBytes, blockIndex);
        break;
      case "C45DD8":
        SetHDMIForumVendorBlock(dataBlockDescriptorsBytes, blockIndex);
        break;
      default:
        SetNotImplementDataBlock(dataBlockDescriptorsBytes, blockIndex);
        break;
    }
  }

  /// <summary>
  /// This handler, like the Forum, video capability, colorimetry and HDR handlers below, passes the
  /// full slice with its header to the value's Create and dispatches at the block's own path.
  /// </summary>
  private void SetHDMI14bVendorBlock(byte[] dataBlockDescriptorsBytes, int blockIndex)
  {
    int count = EDID.CTA.DataBlock.GetBlockCount(typeof(HDMI14bVendorSpecificBlock)) + 1;
    EDID.CTA.DataBlock.Add(new HDMI14bVendorSpecificBlock(count.ToString()));
    var data = HDMI14bVendorSpecific.Create(dataBlockDescriptorsBytes);
    string fullPath = EDID.CTA.DataBlock[blockIndex].GetFullPath();
    Dispatcher.Dispatch(fullPath, data);
  }

  private void SetHDMIForumVendorBlock(byte[] dataBlockDescriptorsBytes, int blockIndex)
  {
    int count = EDID.CTA.DataBlock.GetBlockCount(typeof(HDMIForumVendorSpecificBlock)) + 1;
    EDID.CTA.DataBlock.Add(new HDMIForumVendorSpecificBlock(count.ToString()));
    var data = HDMIForumVendorSpecific.Create(dataBlockDescriptorsBytes);
    string fullPath = EDID.CTA.DataBlock[blockIndex].GetFullPath();
    Dispatcher.Dispatch(fullPath, data);
  }

  private void SetVideoCapabilityBlock(byte[] dataBlockDescriptorsBytes, int blockIndex)
  {
    int count = EDID.CTA.DataBlock.GetBlockCount(typeof(VideoCapabilityDataBlock)) + 1;
    EDID.CTA.DataBlock.Add(new VideoCapabilityDataBlock(count.ToString()));
    var data = VideoCapability.Create(dataBlockDescriptorsBytes);
    string fullPath = EDID.CTA.DataBlock[blockIndex].GetFullPath();
    Dispatcher.Dispatch(fullPath, data);
  }

  private void SetColorimetryBlock(byte[] dataBlockDescriptorsBytes, int blockIndex)
  {
    int count = EDID.CTA.DataBlock.GetBlockCount(typeof(ColorimetryDataBlock)) + 1;
    EDID.CTA.DataBlock.Add(new ColorimetryDataBlock(count.ToString()));
    Colorimetry data = ColorimetryExtension.Create(dataBlockDescriptorsBytes);
    string fullPath = EDID.CTA.DataBlock[blockIndex].GetFullPath();
    Dispatcher.Dispatch(fullPath, data);
  }

  /// <summary>
  /// Byte 1 is the extended tag, which length already counts, so length minus 1 entries are read
  /// starting at byte 2. Example: length 3 reads bytes 2 and 3 as entries 0 and 1.
  /// </summary>
  private void SetYCbCr420CapabilityBlock(byte[] dataBlockDescriptorsBytes, int blockIndex,
    int length)
  {
    int count = EDID.CTA.DataBlock.GetBlockCount(typeof(YCbCr420CapabilityMapDataBlock)) + 1;
    EDID.CTA.DataBlock.Add(new YCbCr420CapabilityMapDataBlock(count.ToString()));
    //1byteの単位で処理してしていく
    for (int i = 0; i <= length - 2; i++)
    {
      YCbCr420CapabilityMapDataBlock block =
        (YCbCr420CapabilityMapDataBlock)EDID.CTA.DataBlock[blockIndex];
      block.Add();
      var data = new YCbCr420CapabilityMapValue(
        YCbCr420CapabilityMapExtension.Create(
          dataBlockDescriptorsBytes[(0 + 1) + 1 + i]));
      string fullPath = block[i].GetFullPath();
      Dispatcher.Dispatch(fullPath, data);
    }
  }

  /// <summary>
  /// Uses the same offsets as the capability map: entries start at byte 2, and length minus 1 of
  /// them are read.
  /// </summary>
  private void SetYCbCr420VideoDataBlock(byte[] dataBlockDescriptorsBytes, int blockIndex,
    int length)
  {
    int count = EDID.CTA.DataBlock.GetBlockCount(typeof(YCbCr420VideoDataBlock)) + 1;
    EDID.CTA.DataBlock.Add(new YCbCr420VideoDataBlock(count.ToString()));
    //1byteの単位で処理してしていく
    for (int i = 0; i <= length - 2; i++)
    {
      YCbCr420VideoDataBlock block = (YCbCr420VideoDataBlock)EDID.CTA.DataBlock[blockIndex];
      block.Add();

      //最初のデータ以降は1byteで値に直結しているが
      //一番最初は2byteあり、0番目はヘッダ、1番はVIC = 192固定
      const int VICLENGTH = 1;
      int first = 0 + 1 + VICLENGTH;

      var dataBlock = new byte[] { dataBlockDescriptorsBytes[first + i] };

      var data = VideoData.Create(dataBlock);
      string fullPath = block[i].GetFullPath();
      Dispatcher.Dispatch(fullPath, data);
    }
  }

  private void SetHDRStaticMetadataDataBlock(byte[] dataBlockDescriptorsBytes, int blockIndex)
  {
    int count = EDID.CTA.DataBlock.GetBlockCount(typeof(HDRStaticMetadataDataBlock)) + 1;
    EDID.CTA.DataBlock.Add(new HDRStaticMetadataDataBlock(count.ToString()));
    HDRStaticMetadata data = HDRStaticMetadata.Create(dataBlockDescriptorsBytes);
    string fullPath = EDID.CTA.DataBlock[blockIndex].GetFullPath();
    Dispatcher.Dispatch(fullPath, data);
  }

  private int CalculatePaddingStart(int offset, byte[] bytes)
  {
    int paddingStart = offset;
    for (int i = 0; offset + 18 * i < 127; i++)
    {
      paddingStart = offset + i * 18;
      if (bytes[offset + i * 18] == 0)
      {
        break;
      }
    }

    return paddingStart;
  }

  /// <summary>
  /// Reads the top three bits through an eight-character binary string, which equals header
  /// &gt;&gt; 5. Example: 0x83 is 10000011, giving 100 = 4, speaker allocation. Tags 0, 5 and 6
  /// fall to Reserved.
  /// </summary>
  private CTADataBlockTagCode GetCTADataBlockTag(byte header)
  {
    var tag = Convert.ToString(header, 2).PadLeft(8, '0').Substring(0, 3);
    var res = Convert.ToInt32(tag, 2);
    return res switch {
      1 => CTADataBlockTagCode.AudioData,
      2 => CTADataBlockTagCode.VideoData,
      3 => CTADataBlockTagCode.VendorSpecific,
      4 => CTADataBlockTagCode.SpeakerAllocation,
      7 => CTADataBlockTagCode.ExtensionCode,
      _ => CTADataBlockTagCode.Reserved,
    };
  }

  /// <summary>
  /// The padded binary string parses back to the byte itself, so the whole byte is compared with
  /// the listed codes, and any other value gives Reserved.
  /// </summary>
  private ExtensionCode GetExtensionCode(byte header)
  {
    var tag = Convert.ToString(header, 2).PadLeft(8, '0');
    var res = Convert.ToInt32(tag, 2);
    return res switch {
      0 => ExtensionCode.VideoCapability,
      1 => ExtensionCode.VendorSpecificVideoData,
      5 => ExtensionCode.Colorimetry,
      6 => ExtensionCode.HDRStaticMetadata,
      14 => ExtensionCode.YCbCr420VideoData,
      15 => ExtensionCode.YCbCr420Capability,
      _ => ExtensionCode.Reserved,
    };
  }

  /// <summary>
  /// Reverses the byte order before joining, so bytes 03 0C 00 give 000C03. Each byte is padded to
  /// two hex digits so that a zero keeps its place.
  /// </summary>
  private string GetIEEEOUI(byte[] ieeeOUIDigits)
  {
    return string.Join("", ieeeOUIDigits.Select(s => Convert.ToString(s, 16).PadLeft(2, '0'))
      .Reverse()).ToUpper();
  }

  /// <summary>
  /// Takes the low five bits of the header (header &amp; 0x1F), so a payload is 0 to 31 bytes; 0x83
  /// gives 00011 = 3.
  /// </summary>
  private int GetCTADataBlockLength(byte header)
  {
    var length = Convert.ToString(header, 2).PadLeft(8, '0')
      .Substring(3, 5);
    return Convert.ToInt32(length, 2);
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
