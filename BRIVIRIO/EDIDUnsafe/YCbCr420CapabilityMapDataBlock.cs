/*
 * A CTA YCbCr 4:2:0 Capability Map data block holding up to 30 bitmap-byte items. Adding and
 * removing items follows the same subscribe, store and raise-event steps as the video data block.
 * Serialization writes a header, the fixed extended-tag byte 15 and then each item's bytes.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    public class YCbCr420CapabilityMapDataBlock : HasDescrptorCTADataBlock, IBlockName, IVariableLengthBlock
    {
        public static string BlockName { get; } = "YCbCr 4:2:0 Capability Map";
        public int BlockMinLength { get; } = 1;

        protected override int DescriptorByteLength { get; } = 1;
        private readonly int BitMapCountMax = 30;

        public YCbCr420CapabilityMapDataBlock(string id = "")
            : base(BlockName + id)
        {

        }

        public static YCbCr420CapabilityMapDataBlock Create(string id = "")
        {
            return new YCbCr420CapabilityMapDataBlock(id);
        }

        public void Add()
        {
            // Allowing at most 30 items keeps Count + 1, the length written in the header, within
            // the five-bit maximum of 31.
            if (BitMapCountMax <= Count) { throw new DataBlockOverException(); }
            ValidateCTABlockLength();
            var block = new EDIDBlockItem(
                Guid.NewGuid().ToString(),
                YCbCr420CapabilityMapValue.Empty);
            block.Subscribe(this, Dispatcher);
            Blocks!.Add(block);
            RaiseEventInAddItem(block);
        }

        public void RemoveAt(int index)
        {
            var item = Blocks![index];
            Blocks.RemoveAt(index);
            Dispatcher.Remove(item.GetFullPath());
            RaiseEventInRemovedItem(item);
        }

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

        /// <summary>
        /// The output is the header, the extended tag 0b00001111 (15), and then each item's bytes.
        /// For example, two bitmap bytes b1 and b2 produce 0xE3, 0x0F, b1, b2.
        /// </summary>
        public override byte[] ToBytes()
        {
            var bytes = new List<byte>(2)
            {
                GetHeaderByte(),
                0b00001111,
            };
            foreach (var block in Blocks!)
            {
                bytes.AddRange(block.ToBytes());
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// "111" is tag code 7. The length counts the extended-tag byte plus the items, hence Count
        /// + 1; two items give "00011", which makes the header 0b11100011, or 0xE3.
        /// </summary>
        private byte GetHeaderByte()
        {
            var headerValue = "111";
            var payloadValue = Convert.ToString(Blocks!.Count + 1, 2).PadLeft(5, '0');
            
            return Convert.ToByte(headerValue + payloadValue, 2);
        }
    }
}
