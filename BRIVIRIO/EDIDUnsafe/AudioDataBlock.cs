/*
 * Builds the audio data block of a CTA extension: a header byte followed by one three-byte
 * descriptor per child item. Items start empty and are subscribed to the shared dispatcher.
 * Removing an item also drops its dispatcher path. Lookups return the first value any child gives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValnoLio;

namespace BRIVIRIO.EDIDUnsafe;

public class AudioDataBlock : HasDescrptorCTADataBlock, IBlockName, IVariableLengthBlock
{
    public static string BlockName => "Audio Data";
    protected override int DescriptorByteLength { get; } = 1;

    public AudioDataBlock(string id = ""):base(BlockName + id)
    {
        Blocks = new List<EDIDBlockItem>();
    }

    public int BlockMinLength { get; } = 1;
    public static AudioDataBlock Create(string id = "")
    {
        return new AudioDataBlock(id);
    }
    /// <summary>
    /// Asks each child in order and returns the first non-null value, or null when no child knows
    /// the name.
    /// </summary>
    public override object GetValue(string blockName)
    {
        object? value = null;

        foreach(var block in this)
        {
            value = block.GetValue(blockName);
            if(value != null)
            {
                return value;
            }
        }
        return value;
    }
    public void Add()
    {
        // The header's 5-bit length field holds at most 31, so adding stops before three bytes
        // more would pass it.
        if(31 < (Count + 1) * 3)
        {
            // Count 9 may still add, since 10 items make 30 bytes, but Count 10 throws, so at most
            // ten descriptors fit.
            throw new DataBlockOverException();
        }

        ValidateCTABlockLength();

        var item = new EDIDBlockItem(Guid.NewGuid().ToString(),AudioData.Empty);
        item.Subscribe(this,Dispatcher);
        Blocks.Add(item);
        RaiseEventInAddItem(item);
    }
    public void RemoveAt(int index)
    {
        var removeBlock = Blocks![index];
        Blocks.RemoveAt(index);
        Dispatcher!.Remove(removeBlock.GetFullPath());
        RaiseEventInRemovedItem(removeBlock);
    }
    public override byte[] ToBytes()
    {
        var bytes = new List<byte>();
        bytes.Add(GetHeaderByte());
        foreach(var block in Blocks!)
        {
            bytes.AddRange(block.ToBytes());
        }
        return bytes.ToArray();
    }

    /// <summary>
    /// The top three bits hold the tag 001 and the low five bits the payload length. Two items give
    /// length 6, bits 00100110, byte 0x26. Only the first byte of the Int32 is kept, which is the
    /// low byte on little-endian machines.
    /// </summary>
    private byte GetHeaderByte()
    {
        var constString = "001";
        var lengthString = Convert.ToString(Blocks!.Count() * 3, 2).PadLeft(5,'0');
        return BitConverter.GetBytes(Convert.ToInt32(constString + lengthString ,2)).First();
    }

}
