/*
 * Converts one EDID feature support byte to and from seven properties: three power-mode flags, a
 * display type, and three low-bit flags. ToByte fills a string array of "0"/"1" digits and parses
 * it as base 2, while Create tests each bit with a mask. Every byte decodes, so Create(x).ToByte()
 * gives back x for any byte value. Empty encodes to zero.
 */
using System;
using System.Linq;
using System.Text;

namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// Feature support byte: bits 7-5 power modes, bits 4-3 display type, bits 2-0 color space,
    /// preferred timing and GTF.
    /// </summary>
    public class EDIDFeatureSupport
    {
        /// <summary>
        /// These three flags map to bits 7, 6 and 5, in declaration order.
        /// </summary>
        public bool IsSupportStandby { get; private set; }
        public bool IsSupportSuspend { get; private set; }
        public bool IsSupportAcriveOff { get; private set; }
        public DisplayType DisplayType { get; private set; }
        /// <summary>
        /// These three flags map to bits 2, 1 and 0, in declaration order.
        /// </summary>
        public bool IsUsedStandardDefaultColorSpace { get; private set; }
        public bool IsUsedPreferredTimingMode { get; private set; }
        public bool IsSupportDefaultGTF { get; private set; }

        public EDIDFeatureSupport(bool isSupportStandby, bool isSupportSuspend, bool isSupportAcriveOff, DisplayType displayType, bool isUsedStandardDefaultColorSpace, bool isUsedPreferredTimingMode, bool isSupportDefaultGTF)
        {
            IsSupportStandby = isSupportStandby;
            IsSupportSuspend = isSupportSuspend;
            IsSupportAcriveOff = isSupportAcriveOff;
            DisplayType = displayType;
            IsUsedStandardDefaultColorSpace = isUsedStandardDefaultColorSpace;
            IsUsedPreferredTimingMode = isUsedPreferredTimingMode;
            IsSupportDefaultGTF  = isSupportDefaultGTF;
        }
        public static EDIDFeatureSupport Empty => new EDIDFeatureSupport(false, false, false, DisplayType.Monochrome, false, false, false);
        /// <summary>
        /// bits[i] is bit i; the array is reversed before parsing so bit 7 comes first in the
        /// binary string.
        /// </summary>
        public byte ToByte()
        {
            // All eight slots are set before the join unless the switch throws, so the parsed
            // string always has eight digits.
            var bits = new string[8];
            bits[7] = IsSupportStandby ? "1" : "0";
            bits[6] = IsSupportSuspend ? "1" : "0";
            bits[5] = IsSupportAcriveOff ? "1" : "0";
            switch (DisplayType)
            {
                case DisplayType.Monochrome: bits[4] = "0"; bits[3] = "0"; break;
                case DisplayType.RGBColorDisplay: bits[4] = "0"; bits[3] = "1"; break;
                case DisplayType.NonRGBMultiColorDisplay: bits[4] = "1"; bits[3] = "0"; break;
                case DisplayType.Undefined: bits[4] = "1"; bits[3] = "1"; break;
                // Any other DisplayType has no bit pattern and throws.
                default: throw new InvalidOperationException();
            }
            bits[2] = IsUsedStandardDefaultColorSpace ? "1" : "0";
            bits[1] = IsUsedPreferredTimingMode ? "1" : "0";
            bits[0] = IsSupportDefaultGTF ? "1" : "0";
            // Example: standby, RGB color display and GTF give "10001001", which parses to 137. On
            // a little-endian platform First then takes the int's low byte, which holds the whole
            // value because it never exceeds 255.
            var value = Convert.ToInt32(string.Join("", bits.Reverse()), 2);
            return BitConverter.GetBytes(value).First();
        }
        /// <summary>
        /// Bits 4 and 3 both set give Undefined.
        /// </summary>
        public static EDIDFeatureSupport Create(byte value)
        {
            // Each mask isolates one bit: 0x80, 0x40 and 0x20 for the power modes, then 0x10 and
            // 0x08 for the display type.
            var standby = (value & 0b_1000_0000) != 0;
            var suspend = (value & 0b_100_0000) != 0;
            var activeOff = (value & 0b_10_0000) != 0;
            var displayTypeBit4 = (value & 0b_1_0000) != 0;
            var displayTypeBit3 = (value & 0b_1000) != 0;
            // This default is always overwritten, because the chain below covers all four
            // combinations of bits 4 and 3.
            var displayType = DisplayType.Monochrome;
            if(displayTypeBit4 == false && displayTypeBit3 == false) { displayType = DisplayType.Monochrome; }
            else if(displayTypeBit4 == true && displayTypeBit3 == false) { displayType = DisplayType.NonRGBMultiColorDisplay; }
            else if (displayTypeBit4 == false) { if (displayTypeBit3 == true) { displayType = DisplayType.RGBColorDisplay; } }
            else { displayType = DisplayType.Undefined; }
            // Example: 0x1A (0001_1010) sets bits 4 and 3, giving Undefined, and sets bit 1,
            // giving preferred timing mode; every other flag is false.
            var useStandardDefaultColorSpace = (value & 0b_100) != 0;
            var usePreferredTimingMode = (value & 0b_10) != 0;
            var supportDefaultGtf = (value & 0b_1) != 0;

            return new EDIDFeatureSupport(standby, suspend, activeOff, displayType, useStandardDefaultColorSpace, usePreferredTimingMode, supportDefaultGtf);
        }
    }
}
