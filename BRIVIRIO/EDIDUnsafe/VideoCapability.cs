/*
 * Represents the Video Capability payload byte and converts it in both directions. Create reads
 * the byte at index 2, after the data block's header and extension-code bytes, and decodes five
 * fields. The two quantization flags come from bits 7 and 6 by mask, and the three two-bit
 * behaviours come from BitConverterBRIVIRIO.ExractValue. ToBytes rebuilds one byte from those
 * fields as a bit string, with the quantization range in bit 7, the selectable flag in bit 6, PT
 * in bits 5–4, IT in bits 3–2 and CE in bits 1–0.
 */
using BRIVIRIO.EDIDUnsafe.Interface;

namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// Video Capability 1バイトを表現するクラス
    /// Data Block内部に記述。CTABlockにおいて x3バイトで固定
    /// </summary>
    public class VideoCapability : IBytesConvertible, IEdidBlockItemDescriptor
    {
        public QuantizationRange QuantizationRange { get; private set; }
        public QuantizationRangeSelectable QuantizationRangeSelectable { get; private set; }
        public PTbehavior PTbehavior { get; private set; }
        public ITbehavior ITbehavior { get; private set; }
        public CEbehavior CEbehavior { get; private set; }

        public VideoCapability(
            QuantizationRange quantizationRange,
            QuantizationRangeSelectable quantizationRangeSelectable,
            PTbehavior ptbehavior,
            ITbehavior itbehavior,
            CEbehavior cebehavior)
        {
            QuantizationRange = quantizationRange;
            QuantizationRangeSelectable = quantizationRangeSelectable;
            PTbehavior = ptbehavior;
            ITbehavior = itbehavior;
            CEbehavior = cebehavior;
        }

        /// <summary>
        /// Needs at least three bytes, because only bytes[2] is read. Indices 0 and 1 are the data
        /// block's own header and extension-code bytes, which VideoCapabilityDataBlock.ToBytes
        /// writes ahead of this byte.
        /// </summary>
        public static object Create(params byte[] bytes)
        {
            var quantizationRange = GetQuantizationRange(bytes[2]);
            var quantizationRangeSelectable = GetQuantizationRangeSelectable(bytes[2]);
            var ptbehavior = GetPTbehavior(bytes[2]);
            var itbehavior = GetITbehavior(bytes[2]);
            var cebehavior = GetCEbehavior(bytes[2]);
            return new VideoCapability(quantizationRange, quantizationRangeSelectable, ptbehavior, itbehavior, cebehavior);
        }

        /// <summary>
        /// Every field is at its zero-bit value, so ToBytes gives 0x00.
        /// </summary>
        public static VideoCapability Empty
        {
            get => new VideoCapability(
                QuantizationRange.NoData,
                QuantizationRangeSelectable.NoData,
                PTbehavior.NoData,
                ITbehavior.NotSupported,
                CEbehavior.NotSupported);
        }

        /// <summary>
        /// binaryString[i] holds bit i, and each switch writes its field's bits. An enum value not
        /// listed in a switch leaves its bits at "0". For example, QuantizationRange Selectable,
        /// selectable flag NoData, PT SupportedBoth, IT NotSupported and CE AlwaysUnderScanned
        /// gives 1, 0, 11, 00, 10, which is "10110010", or 0xB2.
        /// </summary>
        public byte[] ToBytes()
        {
            var bytes = new List<byte>();
            var binaryString = Enumerable.Repeat("0", 8).ToArray();

            switch (QuantizationRange)
            {
                case QuantizationRange.NoData:
                    binaryString[7] = "0";
                    break;
                case QuantizationRange.Selectable:
                    binaryString[7] = "1";
                    break;
                default:
                    break;
            }
            switch (QuantizationRangeSelectable)
            {
                case QuantizationRangeSelectable.NoData:
                    binaryString[6] = "0";
                    break;
                case QuantizationRangeSelectable.Selectable:
                    binaryString[6] = "1";
                    break;
                default:
                    break;
            }

            switch (PTbehavior)
            {
                case PTbehavior.NoData:
                    binaryString[5] = "0";
                    binaryString[4] = "0";
                    break;
                case PTbehavior.AlwaysOverScaned:
                    binaryString[5] = "0";
                    binaryString[4] = "1";
                    break;
                case PTbehavior.AlwaysUnderScanned:
                    binaryString[5] = "1";
                    binaryString[4] = "0";
                    break;
                case PTbehavior.SupportedBoth:
                    binaryString[5] = "1";
                    binaryString[4] = "1";
                    break;
                default:
                    break;
            }

            switch (ITbehavior)
            {
                case ITbehavior.NotSupported:
                    binaryString[3] = "0";
                    binaryString[2] = "0";
                    break;
                case ITbehavior.AlwaysOverScaned:
                    binaryString[3] = "0";
                    binaryString[2] = "1";
                    break;
                case ITbehavior.AlwaysUnderScanned:
                    binaryString[3] = "1";
                    binaryString[2] = "0";
                    break;
                case ITbehavior.SupportedBoth:
                    binaryString[3] = "1";
                    binaryString[2] = "1";
                    break;
                default:
                    break;
            }

            switch (CEbehavior)
            {
                case CEbehavior.NotSupported:
                    binaryString[1] = "0";
                    binaryString[0] = "0";
                    break;
                case CEbehavior.AlwaysOverScaned:
                    binaryString[1] = "0";
                    binaryString[0] = "1";
                    break;
                case CEbehavior.AlwaysUnderScanned:
                    binaryString[1] = "1";
                    binaryString[0] = "0";
                    break;
                case CEbehavior.SupportedBoth:
                    binaryString[1] = "1";
                    binaryString[0] = "1";
                    break;
                default:
                    break;
            }

            // Reversing the array puts index 7 first, so the string reads from the most
            // significant bit down before it is parsed as base 2.
            bytes.Add(Convert.ToByte(string.Join("", binaryString.Reverse()), 2));
            return bytes.ToArray();
        }

        /// <summary>
        /// Bit 7 (mask 0x80) set means Selectable; clear means NoData.
        /// </summary>
        private static QuantizationRange GetQuantizationRange(byte value)
        {
            var extractedValue = value & 0x80;
            if(extractedValue != 0)
            {
                return QuantizationRange.Selectable;
            }
            return QuantizationRange.NoData;
        }

        /// <summary>
        /// Bit 6 (mask 0x40) set means Selectable; clear means NoData.
        /// </summary>
        private static QuantizationRangeSelectable GetQuantizationRangeSelectable(byte value)
        {
            var extractedValue = value & 0x40;
            if(extractedValue != 0)
            {
                return QuantizationRangeSelectable.Selectable;
            }
            return QuantizationRangeSelectable.NoData;
        }

        /// <summary>
        /// Maps the two-bit code 0–3 to the four behaviours in order. Any other extracted value
        /// throws ArgumentException, which makes Create fail.
        /// </summary>
        private static PTbehavior GetPTbehavior(byte value)
        {
            var extractedValue = BitConverterBRIVIRIO.ExractValue(value, 2, 2);
            switch (extractedValue)
            {
                case 0b00:
                    return PTbehavior.NoData;
                case 0b01:
                    return PTbehavior.AlwaysOverScaned;
                case 0b10:
                    return PTbehavior.AlwaysUnderScanned;
                case 0b11:
                    return PTbehavior.SupportedBoth;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Same two-bit mapping as PTbehavior, with code 0 meaning NotSupported, but read through
        /// ExractValue with the arguments 4 and 2.
        /// </summary>
        private static ITbehavior GetITbehavior(byte value)
        {
            var extractedValue = BitConverterBRIVIRIO.ExractValue(value, 4, 2);
            switch (extractedValue)
            {
                case 0b00:
                    return ITbehavior.NotSupported;
                case 0b01:
                    return ITbehavior.AlwaysOverScaned;
                case 0b10:
                    return ITbehavior.AlwaysUnderScanned;
                case 0b11:
                    return ITbehavior.SupportedBoth;
                default:
                    throw new ArgumentException();
            }
        }

        private static CEbehavior GetCEbehavior(byte value)
        {
            var extractedValue = BitConverterBRIVIRIO.ExractValue(value, 2, 2);
            switch (extractedValue)
            {
                case 0b00:
                    return CEbehavior.NotSupported;
                case 0b01:
                    return CEbehavior.AlwaysOverScaned;
                case 0b10:
                    return CEbehavior.AlwaysUnderScanned;
                case 0b11:
                    return CEbehavior.SupportedBoth;
                default:
                    throw new ArgumentException();
            }
        }
    }
}
