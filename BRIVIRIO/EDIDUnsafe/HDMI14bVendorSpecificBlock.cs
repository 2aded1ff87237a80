/*
 * Wraps an HDMI14bVendorSpecific payload as a CTA data block item, writing a header byte and three
 * fixed bytes ahead of the payload's own bytes.
 */
using ValnoLio;
using BRIVIRIO.EDIDUnsafe.Interface;

namespace BRIVIRIO.EDIDUnsafe
{
    public class HDMI14bVendorSpecificBlock : EDIDBlockItem, IBlockName, IVariableLengthBlock
    {
        #region Public Props
        /// <summary>
        /// Read by CTADataBlockGroup instead of the serialized size when checking whether this
        /// block fits in the CTA block's padding.
        /// </summary>
        public int BlockMinLength { get; } = 15;
        #endregion

        #region Props
        public static string BlockName { get; } = "HDMI 1.4b Vendor Specific";
        private  CTABlock? CTABlock { get; set; }
        private readonly int DescriptorByteLength = 1;
        #endregion

        #region Constructer
        public HDMI14bVendorSpecificBlock(string id = "") : base(BlockName + id)
        {
            Value = HDMI14bVendorSpecific.Empty;
        }
        #endregion

        #region Create
        public static HDMI14bVendorSpecificBlock Create(string id = "")
        {
            return new HDMI14bVendorSpecificBlock(id);
        }
        #endregion

        public override byte[] ToBytes()
        {
            byte headerByte = GetHeaderByte();
            byte[] magicNumber = new byte[] { 0x03, 0x0c, 0x00 };
            byte[] hdmiVSDBBytes;
            List<byte> bytes = new List<byte>()
            {
                headerByte,
            };
            bytes.AddRange(magicNumber);
            hdmiVSDBBytes = ((HDMI14bVendorSpecific)Value).ToBytes();
            bytes.AddRange(hdmiVSDBBytes);
            return bytes.ToArray();
        }

        private byte GetHeaderByte()
        {
            string tag = "011";
            // Top three bits are the tag 011, low five the payload size plus the three fixed
            // bytes; a 9-byte payload gives 12, so 01101100, which is 0x6C. The sum must stay at
            // or below 31 to fit in five bits.
            string length = Convert.ToString(((HDMI14bVendorSpecific)Value).ToBytes().Length + 3, 2).PadLeft(5, '0');
            return Convert.ToByte(tag + length, 2);
        }
    }
}
