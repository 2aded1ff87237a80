/*
 * A CTA data block wrapping one VideoCapability value, serialized as three bytes: a header, the
 * extension code 0 and the capability byte. It can hold a reference to its CTA block so that
 * offset and checksum can be recomputed there.
 */
using System.Collections.Specialized;

namespace BRIVIRIO.EDIDUnsafe
{
    public class VideoCapabilityDataBlock : EDIDBlockItem, IBlockName, IVariableLengthBlock
    {
        public static string BlockName { get; } = "Video Capability";
        public int BlockMinLength { get; } = 1;
        private readonly int DescriptorByteLength = 1;

        private CTABlock? CTABlock { get; set; }

        public VideoCapabilityDataBlock(string id = "")
            : base(BlockName + id)
        {
            Value = VideoCapability.Empty;
        }

        public static VideoCapabilityDataBlock Create(string id = "")
        {
            return new VideoCapabilityDataBlock(id);
        }

        public void SubscribeCTABlock(CTABlock ctaBlock)
        {
            this.CTABlock = ctaBlock;
        }

        public override byte[] ToBytes()
        {
            var bytes = new List<byte>()
            {
                GetHeaderByte(),
                GetExtensionCodeByte(),
            };

            var value = (VideoCapability)this.Value!;
            bytes.AddRange(value.ToBytes());
            return bytes.ToArray();
        }

        /// <summary>
        /// The top three bits "111" are tag code 7, and the low five bits give a payload length of
        /// 2 (extension code plus capability byte), so the header is 0b11100010, or 0xE2.
        /// </summary>
        private byte GetHeaderByte()
        {
            var headerValue = "111";
            var payloadValue = Convert.ToString(2, 2).PadLeft(5, '0');
            return Convert.ToByte(headerValue + payloadValue, 2);
        }

        private byte GetExtensionCodeByte()
        {
            return 0;
        }

        /// <summary>
        /// Returns without doing anything until SubscribeCTABlock has supplied a block. The offset
        /// is recomputed before the checksum, so the checksum is calculated after the offset byte
        /// has its new value.
        /// </summary>
        private void OnCalculationCTABlock(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if(CTABlock is null) { return; }
            CTABlock.AutoCalculateByteNumberOffset();
            CTABlock.AutoCalculateCheckSum();
        }
    }
}
