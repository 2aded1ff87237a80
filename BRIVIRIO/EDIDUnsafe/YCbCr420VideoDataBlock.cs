/*
 * Models a YCbCr 4:2:0 video data block as an ordered list of child items, each starting as an
 * empty VideoData entry. It serializes as a header byte, a fixed second byte and then each child's
 * bytes in order. Add and RemoveAt keep the list, the dispatcher registrations and the raised
 * events in step.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    public class YCbCr420VideoDataBlock : HasDescrptorCTADataBlock, IBlockName, IVariableLengthBlock
    {
        public static string BlockName { get; } = "YCbCr 4:2:0 Video Data";
        public int BlockMinLength { get; } = 1;
        private readonly int DescriptorByteLength = 1;

        private CTABlock? CTABlock { get; set; }
        
        public YCbCr420VideoDataBlock(string id = "")
            : base(BlockName + id)
        {
            this.Blocks = new List<EDIDBlockItem>();
        }

        public static YCbCr420VideoDataBlock Create(string id = "")
        {
            return new YCbCr420VideoDataBlock(id);
        }

        /// <summary>
        /// Returns the first non-null result from the children in order, or null when there are no
        /// children or none of them matches.
        /// </summary>
        public override object? GetValue(string blockName)
        {
            object? obj = null;
            foreach (var block in this)
            {
                obj = block.GetValue(blockName);
                if (obj is not null) { return obj; }
            }
            return obj;
        }

        public void Add()
        {
            // 30 entries plus the extended tag byte give a length of 31, the most that 5 bits hold.
            if (30 <= Count) { throw new DataBlockOverException(); }
            ValidateCTABlockLength();
            // A fresh GUID gives each entry a unique name, and subscribing it before adding
            // registers it with this block's dispatcher.
            var block = new EDIDBlockItem(
                Guid.NewGuid().ToString(),
                VideoData.Empty);
            block.Subscribe(this, this.Dispatcher);
            Blocks!.Add(block);
            RaiseEventInAddItem(block);
        }

        public void RemoveAt(int index)
        {
            var item = Blocks![index];
            Blocks.RemoveAt(index);
            // Unregisters the removed item's path so the dispatcher no longer addresses it.
            Dispatcher.Remove(item.GetFullPath());
            RaiseEventInRemovedItem(item);
        }

        public override byte[] ToBytes()
        {
            var bytes = new List<byte>(2)
            {
                GetHeaderByte(),
                0b00001110,
            };
            foreach (var block in Blocks!)
            {
                bytes.AddRange(block.ToBytes());
            }
            return bytes.ToArray();
        }

        private byte GetHeaderByte()
        {
            var headerValue = "111";
            // The +1 counts the extended tag byte. Example: 4 entries give 0xE5.
            var payloadValue = Convert.ToString(Blocks!.Count + 1, 2).PadLeft(5, '0');

            // With the 30-entry cap in Add, the payload is at most 31, giving 0xFF; with no
            // entries the header is 0xE1.
            return Convert.ToByte(headerValue + payloadValue, 2);
        }
    }
}
