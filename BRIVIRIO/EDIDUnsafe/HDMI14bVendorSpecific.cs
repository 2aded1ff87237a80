/*
 * Models the payload of an HDMI 1.4b vendor-specific data block and converts it between bytes and
 * typed fields. Create parses a buffer that still starts with the four bytes
 * HDMI14bVendorSpecificBlock writes ahead of the payload, reading each optional field only when
 * the buffer reaches it and otherwise using None, zero or Empty. ToBytes rebuilds the fields in
 * the same order, adding the CNC byte, latencies and HDMI video only when needed, and cuts the
 * result to UsedByteLength so the output is never longer than the payload it was parsed from.
 */
using BRIVIRIO.EDIDUnsafe.Interface;

namespace BRIVIRIO.EDIDUnsafe
{
    public class HDMI14bVendorSpecific : IBytesConvertible, IEdidBlockItemDescriptor
    {
        #region Props
        public string PhysicalAddress { get; private set; }
        public HDMI14bVendorSupport Support { get; private set; }
        public int MaxTMDSClock { get; private set; }
        public CNC CNC { get; private set; }
        public LatencyGroup Latencies { get; private set; }
        public HDMIVideo HDMIVideo { get; private set; }
        /// <summary>
        /// Payload length counted without the four leading bytes; ToBytes never returns more than
        /// this.
        /// </summary>
        public int UsedByteLength { get; private set; }


        #endregion

        public HDMI14bVendorSpecific(string physicalAddress, HDMI14bVendorSupport support, int maxTMDSClock, CNC cnc, LatencyGroup latencies, HDMIVideo hdmiVideo, int usedByteLength)
        {
            this.PhysicalAddress = physicalAddress;
            this.Support = support;
            this.MaxTMDSClock = maxTMDSClock;
            this.CNC = cnc;
            this.Latencies = latencies;
            this.HDMIVideo = hdmiVideo;
            this.UsedByteLength = usedByteLength;
        }

        public static object Create(params byte[] bytes)
        {
            // Bytes 4 and 5 are the physical address; a buffer shorter than six bytes makes
            // GetPhysicalAddress throw IndexOutOfRangeException.
            string physicalAddress = GetPhysicalAddress(bytes.Skip(4).Take(2).ToArray());
            HDMI14bVendorSupport support = (6 < bytes.Length) ? GetSupport(bytes[6]) : HDMI14bVendorSupport.None;
            // Byte 7 counts units of 5 MHz, e.g. 60 becomes 300,000,000.
            int maxTMDSClock = (7 < bytes.Length) ? (int)(bytes[7] * (5 * Math.Pow(10, 6))) : 0;
            CNC cnc = (8 < bytes.Length) ? GetCNC(bytes[8]) : CNC.None;
            // Requires a byte after byte 8 before it trusts the fields-present bits of byte 8.
            int fieldsPresent = (9 < bytes.Length) ? (int)GetFieldsPresent(bytes[8]) : 0;
            int latencyLength = 0;

            // Bits 1 and 2 of the fields-present value each add two latency bytes and bit 4
            // selects HDMI video; with both latency bits set, latencies are bytes 9 to 12 and HDMI
            // video starts at byte 13.
            if ((fieldsPresent & 1) == 1) { latencyLength += 2; }
            if ((fieldsPresent & 2) == 2) { latencyLength += 2; }
            // When the buffer ends before the last latency byte, latencies fall back to Empty
            // rather than being read partially.
            LatencyGroup latencyGroup = (9 + latencyLength - 1 < bytes.Length) ? LatencyGroup.Create(bytes.Skip(9).Take(latencyLength).ToArray()) : LatencyGroup.Empty;
            int cursorLocation = 9 + latencyLength;
            // HDMI video takes every byte left after the latencies.
            HDMIVideo hdmiVideo = (fieldsPresent & 4) == 4 ? HDMIVideo.Create(bytes.Skip(cursorLocation).ToArray()) : HDMIVideo.Empty;
            return new HDMI14bVendorSpecific(physicalAddress, support, maxTMDSClock, cnc, latencyGroup, hdmiVideo, bytes.Length - 4);
        }

        /// <summary>
        /// Support and max TMDS clock bytes are always written; the bytes after them appear only
        /// when they or later sections carry data, and Take trims to UsedByteLength without padding
        /// a shorter result.
        /// </summary>
        public byte[] ToBytes()
        {
            // Physical Address
            List<byte> bytes = GetPhysicalAddressBytes().ToList();

            // Support
            byte support = GetSupportByte();
            bytes.Add(support);

            // Max TMDS clock
            byte maxTMDSClock = GetMaxTMDSClockByte();
            bytes.Add(maxTMDSClock);

            // Fields present, CNC
            if (IsValidCNC())
            {
                byte supportedCNC = GetPresentAndCNCByte();
                bytes.Add(supportedCNC);
            }
            // Latency
            if (Latencies.IsUsed)
            {
                byte[] latenciesBytes = Latencies.ToBytes();
                bytes.AddRange(latenciesBytes);
            }

            // HDMI Video
            if (HDMIVideo.IsUsed)
            {
                byte[] hdmiVideoBytes = HDMIVideo.ToBytes();
                bytes.AddRange(hdmiVideoBytes);
            }

            return bytes.Take(UsedByteLength).ToArray();
        }

        /// <summary>
        /// Built from 13 zero bytes, so support and CNC are None, the clock is zero, the address is
        /// "0,0,0,0" and UsedByteLength is 9.
        /// </summary>
        public static HDMI14bVendorSpecific Empty
        {
            get
            {
                return (HDMI14bVendorSpecific)HDMI14bVendorSpecific.Create(Enumerable.Repeat<byte>(0x00, 13).ToArray());
            }
        }

        /// <summary>
        /// Splits two bytes into four nibbles and writes each as a lowercase hex digit, e.g. 0x10,
        /// 0x00 gives "1,0,0,0".
        /// </summary>
        private static String GetPhysicalAddress(byte[] bytes)
        {
            string highBits = System.Convert.ToString(bytes[0], 2).PadLeft(8, '0');
            string lowBits = System.Convert.ToString(bytes[1], 2).PadLeft(8, '0');
            int first = System.Convert.ToInt32(highBits.Substring(0, 4), 2);
            int second = System.Convert.ToInt32(highBits.Substring(4, 4), 2);
            int third = System.Convert.ToInt32(lowBits.Substring(0, 4), 2);
            int fourth = System.Convert.ToInt32(lowBits.Substring(4, 4), 2);

            return System.Convert.ToString(first, 16) + "," +
                    System.Convert.ToString(second, 16) + "," +
                    System.Convert.ToString(third, 16) + "," +
                    System.Convert.ToString(fourth, 16);
        }

        /// <summary>
        /// Bits 2 and 1 are not mapped to any flag and are dropped.
        /// </summary>
        private static HDMI14bVendorSupport GetSupport(byte value)
        {
            HDMI14bVendorSupport support = HDMI14bVendorSupport.None;
            if ((value & 128) != 0) { support |= HDMI14bVendorSupport.AI; }
            if ((value & 64) != 0) { support |= HDMI14bVendorSupport.DC48; }
            if ((value & 32) != 0) { support |= HDMI14bVendorSupport.DC36; }
            if ((value & 16) != 0) { support |= HDMI14bVendorSupport.DC30; }
            if ((value & 8) != 0) { support |= HDMI14bVendorSupport.DCYcbCr444; }
            if ((value & 1) != 0) { support |= HDMI14bVendorSupport.DVIDual; }

            return support;
        }

        private static CNC GetCNC(byte value)
        {
            CNC cnc = CNC.None;
            if ((value & 1) != 0) { cnc |= CNC.Graphics; }
            if ((value & 2) != 0) { cnc |= CNC.Photo; }
            if ((value & 4) != 0) { cnc |= CNC.Cinema; }
            if ((value & 8) != 0) { cnc |= CNC.Game; }
            return cnc;
        }

        private static HDMI14bVendorFieldsPresent GetFieldsPresent(byte value)
        {
            HDMI14bVendorFieldsPresent fieldsPresent = HDMI14bVendorFieldsPresent.None;
            if ((value & 128) == 128) { fieldsPresent |= HDMI14bVendorFieldsPresent.Latency; }
            if ((value & 64) == 64) { fieldsPresent |= HDMI14bVendorFieldsPresent.InterraceLatency; }
            if ((value & 32) == 32) { fieldsPresent |= HDMI14bVendorFieldsPresent.HdmiVideo; }

            return fieldsPresent;
        }

        /// <summary>
        /// Inverse of GetPhysicalAddress: "1,0,0,0" gives 0x10, 0x00. Each part must be a single
        /// hex digit, or the padded bit strings no longer line up into two bytes.
        /// </summary>
        private byte[] GetPhysicalAddressBytes()
        {
            string[] nibbles = PhysicalAddress.Split(',').Select((s) => s.ToUpper()).Select((s) => Convert.ToInt32(s, 16)).Select((s) => Convert.ToString(s, 2).PadLeft(4, '0')).ToArray();
            return new List<byte>() { (byte)Convert.ToInt32(nibbles[0] + nibbles[1], 2), (byte)Convert.ToInt32(nibbles[2] + nibbles[3], 2) }.ToArray();
        }

        private byte GetSupportByte()
        {
            // bits[i] stands for bit i. The array is reversed before parsing, so index 7 ends up as
            // the most significant bit.
            string[] bits = Enumerable.Repeat("0", 8).ToArray();
            if ((Support & HDMI14bVendorSupport.AI) != 0) { bits[7] = "1"; }
            if ((Support & HDMI14bVendorSupport.DC48) != 0) { bits[6] = "1"; }
            if ((Support & HDMI14bVendorSupport.DC36) != 0) { bits[5] = "1"; }
            if ((Support & HDMI14bVendorSupport.DC30) != 0) { bits[4] = "1"; }
            if ((Support & HDMI14bVendorSupport.DCYcbCr444) != 0) { bits[3] = "1"; }
            if ((Support & HDMI14bVendorSupport.DVIDual) != 0) { bits[0] = "1"; }

            // E.g. AI with DVIDual gives "10000001", which is 0x81.
            return Convert.ToByte(string.Join("", bits.Reverse()), 2);
        }

        private byte GetMaxTMDSClockByte()
        {
            // Convert.ToByte rounds the quotient to the nearest whole number, even on ties, and
            // throws OverflowException above 255 units (1,275,000,000); 340,000,000 gives 68.
            return Convert.ToByte(MaxTMDSClock / (5 * Math.Pow(10, 6)));
        }

        /// <summary>
        /// Mirrors what Create reads from byte 8: bit 7 latency, bit 6 interlaced latency, bit 5
        /// HDMI video, bits 3 to 0 Game, Cinema, Photo, Graphics. Latency used with Game gives
        /// 0x88.
        /// </summary>
        private byte GetPresentAndCNCByte()
        {
            string[] bits = Enumerable.Repeat("0", 8).ToArray();
            if (Latencies.Latency.IsUsed) { bits[7] = "1"; }
            if (Latencies.InterracedLatency.IsUsed) { bits[6] = "1"; }
            if (HDMIVideo.IsUsed) { bits[5] = "1"; }
            if ((CNC & CNC.Game) != 0) { bits[3] = "1"; }
            if ((CNC & CNC.Cinema) != 0) { bits[2] = "1"; }
            if ((CNC & CNC.Photo) != 0) { bits[1] = "1"; }
            if ((CNC & CNC.Graphics) != 0) { bits[0] = "1"; }

            return Convert.ToByte(string.Join("", bits.Reverse()), 2);
        }

        /// <summary>
        /// True when the support byte or any field after it carries data.
        /// </summary>
        private bool IsValidSupportByte()
        {
            if (Support != HDMI14bVendorSupport.None) { return true; }
            if (MaxTMDSClock != 0) { return true; }
            if (CNC != CNC.None) { return true; }
            if (Latencies.IsUsed) { return true; }
            if (Latencies.IsUsed) { return true; }
            if (HDMIVideo.IsUsed) { return true; }
            return false;

        }
        /// <summary>
        /// True when the clock byte or any field after it carries data.
        /// </summary>
        private bool IsValidMaxTMDSClock()
        {
            if (MaxTMDSClock != 0) { return true; }
            if (CNC != CNC.None) { return true; }
            if (Latencies.IsUsed) { return true; }
            if (Latencies.IsUsed) { return true; }
            if (HDMIVideo.IsUsed) { return true; }
            return false;
        }

        /// <summary>
        /// Byte 8 holds both the CNC bits and the flags announcing later sections, so it must be
        /// written whenever latencies or HDMI video follow, even with no CNC set.
        /// </summary>
        private bool IsValidCNC()
        {
            if (CNC != CNC.None) { return true; }
            if (Latencies.IsUsed) { return true; }
            if (Latencies.IsUsed) { return true; }
            if (HDMIVideo.IsUsed) { return true; }
            return false;
        }
    }
}
