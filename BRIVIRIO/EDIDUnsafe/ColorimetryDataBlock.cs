/*
 * Serializes colorimetry settings as a header byte, an extension-code byte, then the bytes of the
 * stored Colorimetry value. The constructor sets Value to Colorimetry.None, and ToBytes casts
 * Value back to Colorimetry, so Value must hold that type.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// 色域元数据。
    /// 这是颜色数据块拓展的子元件
    /// </summary>
    public class ColorimetryDataBlock : EDIDBlockItem, IBlockName, IVariableLengthBlock
    {
        public ColorimetryDataBlock(string id = "") : base(BlockName + id, null, null, null)
        {
            Value = Colorimetry.None;
        }

        /// <summary>
        /// 实例化色域元数据
        /// </summary>
        /// <param name="id">子元件识别名</param>
        /// <returns></returns>
        public static ColorimetryDataBlock Create(string id = "")
        {
            return new ColorimetryDataBlock(id);
        }

        CTABlock? CTABlock { get; set; }

        public int BlockMinLength { get; } = 4;

        public override byte[] ToBytes()
        {
            var unit = new List<byte>()
            {
                GetHeaderByte(), GetExtensionCodeByte()
            };

            // The cast throws if Value was replaced with some other type.
            var value = (Colorimetry)Value;
            unit.AddRange(ColorimetryExtension.ToBytes(value));

            return unit.ToArray();
        }

        private byte GetHeaderByte()
        {
            // The three high bits come from "111" and the low five from 3 padded as "00011", so
            // the header byte is 0b11100011, which is 0xE3.
            var bin1 = "111";
            var bin2 = Convert.ToString(0b11, 2).PadLeft(5, '0');

            return Convert.ToByte(bin1 + bin2, 2);
        }

        private byte GetExtensionCodeByte()
        {
            return 0x05;
        }

        private readonly int DescriptorByteLength = 1;

        public static new string BlockName { get; } = "Colorimetry";
    }
}
