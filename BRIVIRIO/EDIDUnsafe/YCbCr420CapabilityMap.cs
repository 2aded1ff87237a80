/*
 * Converts a YCbCr420CapabilityMap flag set to and from its one-byte form, and wraps it in
 * YCbCr420CapabilityMapValue so it can be serialized through IBytesConvertible. ToByte and Create
 * are inverse bit mappings with one SVD flag per bit. The value class's ToBytes calls ToByte to
 * produce its single byte.
 */
using BRIVIRIO.EDIDUnsafe.Interface;

namespace BRIVIRIO.EDIDUnsafe
{
    public static class YCbCr420CapabilityMapExtension
    {
        /// <summary>
        /// SVD1 maps to the least significant bit (1) and SVD8 to the most significant (128), as
        /// CTA-861 numbers them.
        /// </summary>
        public static byte ToByte(this YCbCr420CapabilityMap ycbcr420CapabilityMap)
        {
            // Each set flag adds its bit weight, so the byte is built by summation. No bit is
            // added twice, so the sum never exceeds 255. Example: SVD1 | SVD3 gives 1 + 4 = 5.
            byte byteValue = 0;
            if ((ycbcr420CapabilityMap & YCbCr420CapabilityMap.SVD1) != 0) { byteValue++; }
            if ((ycbcr420CapabilityMap & YCbCr420CapabilityMap.SVD2) != 0) { byteValue += 2; }
            if ((ycbcr420CapabilityMap & YCbCr420CapabilityMap.SVD3) != 0) { byteValue += 4; }
            if ((ycbcr420CapabilityMap & YCbCr420CapabilityMap.SVD4) != 0) { byteValue += 8; }
            if ((ycbcr420CapabilityMap & YCbCr420CapabilityMap.SVD5) != 0) { byteValue += 16; }
            if ((ycbcr420CapabilityMap & YCbCr420CapabilityMap.SVD6) != 0) { byteValue += 32; }
            if ((ycbcr420CapabilityMap & YCbCr420CapabilityMap.SVD7) != 0) { byteValue += 64; }
            if ((ycbcr420CapabilityMap & YCbCr420CapabilityMap.SVD8) != 0) { byteValue += 128; }
            return byteValue;
        }

        /// <summary>
        /// Inverse of ToByte: bit 0 maps to SVD1 and bit 7 maps to SVD8, so ToByte(Create(b)) == b.
        /// </summary>
        public static YCbCr420CapabilityMap Create(byte value)
        {
            // Starts from None and ORs in one flag for each set bit, so 0 yields None. Example:
            // 0x05 has bits 0 and 2 set and yields SVD1 | SVD3.
            var capabilityMap = YCbCr420CapabilityMap.None;
            if ((value & 0b00000001) != 0) { capabilityMap |= YCbCr420CapabilityMap.SVD1; }
            if ((value & 0b00000010) != 0) { capabilityMap |= YCbCr420CapabilityMap.SVD2; }
            if ((value & 0b00000100) != 0) { capabilityMap |= YCbCr420CapabilityMap.SVD3; }
            if ((value & 0b00001000) != 0) { capabilityMap |= YCbCr420CapabilityMap.SVD4; }
            if ((value & 0b00010000) != 0) { capabilityMap |= YCbCr420CapabilityMap.SVD5; }
            if ((value & 0b00100000) != 0) { capabilityMap |= YCbCr420CapabilityMap.SVD6; }
            if ((value & 0b01000000) != 0) { capabilityMap |= YCbCr420CapabilityMap.SVD7; }
            if ((value & 0b10000000) != 0) { capabilityMap |= YCbCr420CapabilityMap.SVD8; }
            return capabilityMap;
        }
    }
    
    /// <summary>
    /// Wraps one byte of the 4:2:0 capability bitmap, covering eight SVDs.
    /// </summary>
    public class YCbCr420CapabilityMapValue : IBytesConvertible
    {
        public YCbCr420CapabilityMap CapabilityMap { get; init; }

        public YCbCr420CapabilityMapValue(YCbCr420CapabilityMap capabilityMap)
        {
            this.CapabilityMap = capabilityMap;
        }

        /// <summary>
        /// A new instance is built on each read, with no flags set, so it serializes to the single
        /// byte 0.
        /// </summary>
        public static YCbCr420CapabilityMapValue Empty
        {
            get => new YCbCr420CapabilityMapValue(YCbCr420CapabilityMap.None);
        }

        public byte[] ToBytes()
        {
            // Always exactly one byte.
            return [CapabilityMap.ToByte()];
        }
    }
}
