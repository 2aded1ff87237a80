/*
 * A CTA Video Data Block holding a list of short video descriptors, each wrapped in an
 * EDIDBlockItem. Add and RemoveAt keep the list, the dispatcher subscriptions and the add/remove
 * events in step. ToBytes writes a header byte whose length field is the descriptor count,
 * followed by one byte per descriptor.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// Video Data Block
    /// </summary>
    public class VideoDataBlock : HasDescrptorCTADataBlock, IBlockName
    {
        public static string BlockName { get; } = "Video Data";
        public int BlockMinLength { get; } = 1;
        protected override int DescriptorByteLength => 1;

        public VideoDataBlock(string id = "")
            : base(BlockName + id)
        {
            this.Blocks = new List<EDIDBlockItem>();
        }

        /// <summary>
        /// Indexing記法
        /// </summary>
        /// <param name="index"></param>
        public EDIDBlockItem this[int index]
        {
            get => Blocks![index];
        }

        public int Count
        {
            get
            {
                // Returns -1 rather than 0 when the list is missing.
                if (Blocks is null) { return -1; }
                return Blocks.Count;
            }
        }
        public static VideoDataBlock Create(string id = "")
        {
            return new VideoDataBlock(id);
        }

        /// <summary>
        /// Returns the first non-null match from the child items in order; if nothing matches, the
        /// result is null.
        /// </summary>
        public override object? GetValue(string blockName)
        {
            object? obj = null;
            foreach(var block in this)
            {
                obj = block.GetValue(blockName);
                if (obj is not null) { return obj; }
            }
            return obj;
        }

        /// <summary>
        /// The cap of 31 matches the largest count the five-bit length field in GetHeaderByte can
        /// hold. The new item is given a random GUID name and subscribed under this block before it
        /// is added and the event is raised.
        /// </summary>
        public void Add()
        {
            if(31 <= Count) { throw new DataBlockOverException(); }
            ValidateCTABlockLength();
            var block = new EDIDBlockItem(
                Guid.NewGuid().ToString(),
                VideoData.Empty);
            block.Subscribe(this, this.Dispatcher);
            Blocks!.Add(block);
            RaiseEventInAddItem(block);
        }

        /// <summary>
        /// The item is taken out of the list and its full path is removed from the dispatcher
        /// before listeners hear of the removal.
        /// </summary>
        public void RemoveAt(int index)
        {
            var item = Blocks![index];
            Blocks.RemoveAt(index);
            Dispatcher.Remove(item.GetFullPath());
            RaiseEventInRemovedItem(item);
        }

        public override byte[] ToBytes()
        {
            var bytes = new List<byte>();
            bytes.Add(GetHeaderByte());
            foreach (var block in Blocks!)
            {
                bytes.AddRange(block.ToBytes());
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// "010" is tag code 2 in the top three bits, and the low five bits are the descriptor
        /// count; for example, three descriptors give 0b01000011, or 0x43.
        /// </summary>
        private byte GetHeaderByte()
        {
            var header = "010";
            var length = Convert.ToString(Blocks!.Count, 2).PadLeft(5, '0');

            return Convert.ToByte(header + length, 2);
        }
    }
}
