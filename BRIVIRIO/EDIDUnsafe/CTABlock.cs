/*
 * Assembles a 128-byte CTA extension block from a header, a group of data blocks, detailed timing
 * descriptions and a checksum item, with zero padding so the checksum sits in the last byte.
 * Serialising rewrites the header's byte offset and then the checksum through the dispatcher
 * before joining the bytes. In DVI mode the block is all zeros.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValnoLio;

namespace BRIVIRIO.EDIDUnsafe;
public class CTABlock : EDIDBlockItem, IBlockName
{
    public readonly int MaxLength = 128;
    public readonly int BeforeChecksumPosition = 127;

    public CTABlock():base(BlockName,null)
    {
        Initialize();
    }

    public static string BlockName => "CTABlock";
    public override string Tag { get; protected set; } = nameof(CTABlock);
    public EDIDBlockItem HeaderBlock
    {
        get;private set;
    }
    public CTADataBlockGroup DataBlock
    {
        get; private set;
    }
    public DetailedTimingDescription DetailedTimingDescription
    {
        get; private set;
    }
    public EDIDBlockItem CheckSumBlock
    {
        get; private set;
    }
    /// <summary>
    /// The header is found by the fixed path EDID,CTABlock,Header, so this depends on the block's
    /// path having that form.
    /// </summary>
    public bool DVIMode
    {
        get 
        {
            var path = "EDID,CTABlock,Header";
            return ((CTABlockHeader)HeaderBlock.GetValue(path)).IsDVIMode;
        } 
    }
    /// <summary>
    /// Gives the bytes left for zero padding before the checksum position. For example, 100 bytes
    /// of header, data and timings leave 27. Throws if any part is missing or the parts exceed 127
    /// bytes.
    /// </summary>
    public int PaddingLength
    {
        get 
        {
            if(HeaderBlock is null)
            {
                throw new InvalidOperationException();
            }
            if(DataBlock is null)
            {
                throw new InvalidOperationException();
            }
            if(DetailedTimingDescription is null)
            {
                throw new InvalidOperationException();
            }

            var headerBytes = HeaderBlock.ToBytes();
            var dataBytes = DataBlock.ToBytes();
            var detailedBytes = DetailedTimingDescription.ToBytes();
            var bytes = headerBytes.Concat(dataBytes).Concat(detailedBytes).ToList();
            if(BeforeChecksumPosition < bytes.Count())
            {
                throw new CTABlockOverException();
            }

            return BeforeChecksumPosition - bytes.Count();
        }
    }
    /// <summary>
    /// Registers this block first, then each of the four parts with this block as their parent.
    /// </summary>
    public override void Subscribe(ISearchable parent, ValnoLio.Dispatcher dispatcher)
    {
        base.Subscribe(parent,dispatcher);
        HeaderBlock.Subscribe(this, dispatcher);
        DataBlock.Subscribe(this, dispatcher);
        DetailedTimingDescription.Subscribe(this, dispatcher);
        CheckSumBlock.Subscribe(this, dispatcher);
    }
    /// <summary>
    /// Tries the header, data blocks, timings and checksum in that order and returns the first
    /// non-null value, or null if none match.
    /// </summary>
    public object GetValue(string blockName)
    {
        object? value = HeaderBlock.GetValue(blockName);
        if(value != null)
        {
            return value;
        }

        value = DataBlock.GetValue(blockName);
        if(value != null)
        {
            return value;
        }

        value = DetailedTimingDescription.GetValue(blockName);
        if(value != null)
        {
            return value;
        }

        value = CheckSumBlock.GetValue(blockName);
        return value;
    }
    public override byte[] ToBytes()
    {
        if(DVIMode)
        {
            return Enumerable.Repeat((byte)0, MaxLength).ToArray();
        }

        // The offset must be rewritten before the checksum, because the checksum sums the header
        // bytes that contain it.
        AutoCalculateByteNumberOffset();
        AutoCalculateCheckSum();

        var exceptChecksum = GetBytesExceptChecksum();
        var check = CheckSumBlock.ToBytes();
        var data = exceptChecksum.Concat(check);
        return data.ToArray();
    }

    public void AutoCalculateCheckSum()
    {
        var data = new CheckSum(CalculationCheckSum());
        var path = CheckSumBlock.GetFullPath();
        Dispatcher.Dispatch(path, data);
    }

    public void ValiableBlockChanged(object sender, EventArgs e)
    {
        
    }
    /// <summary>
    /// Rebuilds the header with its tag, revision and support unchanged and only the offset
    /// replaced, then dispatches it to the header's path.
    /// </summary>
    public void AutoCalculateByteNumberOffset()
    {
        var path = HeaderBlock.GetFullPath();
        var exceptOffsetPath = $"EDID,CTABlock,Header";
        var exceptHeader = (CTABlockHeader)HeaderBlock.GetValue(exceptOffsetPath);
        var type = exceptHeader.Tag;
        var revisionNumber = exceptHeader.RevisionNumber;
        var support = exceptHeader.Support;
        var offset = CalculateByteNumberOffset();
        var value = new CTABlockHeader(type, revisionNumber, offset, support);

        Dispatcher.Dispatch(path,value);
    }
    private void Initialize()
    {
        HeaderBlock = CTABlockHeader.CreateStore();
        DataBlock = new CTADataBlockGroup();
        DetailedTimingDescription = new DetailedTimingDescription();
        CheckSumBlock = CheckSum.CreateStore();
    }

    private int CalculationCheckSum()
    {
        var bytes = GetBytesExceptChecksum();
        Console.WriteLine(BitConverter.ToString(bytes).Replace("-",","));
        var sum = bytes.Select(s => (int)s).Sum();
        // Picks the byte that makes the sum of all 128 bytes a multiple of 256. A sum of 300
        // leaves 44, giving 212. A sum of 256 gives 0 through the outer modulo.
        return (256 - (sum % 256)) % 256;

    }
    /// <summary>
    /// Counts the header plus data-block bytes, which is the index where the detailed timings
    /// start. Returns 0 in DVI mode.
    /// </summary>
    private int CalculateByteNumberOffset()
    {
        if(DVIMode)
        {
            return 0;
        }

        var headerBytes = HeaderBlock.ToBytes();
        var dataBytes = DataBlock.ToBytes();
        var bytes = headerBytes.Concat(dataBytes).ToList();
        return bytes.Count;
    }
    /// <summary>
    /// Returns exactly 127 bytes, with zeros after the timings, so the appended checksum is byte
    /// 128.
    /// </summary>
    private byte[] GetBytesExceptChecksum()
    {
        var headerBytes = HeaderBlock.ToBytes();
        var dataBytes = DataBlock.ToBytes();
        var detailedBytes = DetailedTimingDescription.ToBytes();
        var bytes = headerBytes.Concat(dataBytes).Concat(detailedBytes).ToList();
        if(BeforeChecksumPosition < bytes.Count())
        {
            throw new CTABlockOverException();
        }

        var remainCount = BeforeChecksumPosition - bytes.Count();
        var remain = Enumerable.Repeat((byte)0, remainCount);
        bytes.AddRange(remain);

        return bytes.ToArray();
    }
}
