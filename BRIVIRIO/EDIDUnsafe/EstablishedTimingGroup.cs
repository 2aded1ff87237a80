/*
 * Converts a list of established timings to and from three bitmap bytes, one bit per timing. The
 * constructor stores the timings, and ToBytes builds each byte by setting "1" at a timing's index
 * in an eight-string array, reversing it and parsing it as binary. Create reads the bytes back
 * with one mask per bit, in the same byte order, and hands the decoded timings to the constructor.
 * CreateStore wraps a fresh empty group, whose bytes are all zero, in an EDIDBlockItem under
 * BlockName.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// Three bitmap bytes. Each listed timing sets one bit, and Create reads the same bits back.
    /// </summary>
    public class EstablishedTimingGroup :IBytesConvertible, IBlockName
    {
        public static string BlockName{ get; } = "EstablishedTiming";
        /// <summary>
        /// Duplicates are allowed, and they set the same bit twice with no effect on the bytes.
        /// </summary>
        List<EstablisedTiming> EstablishedTimings { get; set; }

        /// <summary>
        /// An explicit null argument leaves the list empty instead of throwing, so it acts like
        /// passing no timings.
        /// </summary>
        public EstablishedTimingGroup(params EstablisedTiming[] establishedTimings) 
        {
            this.EstablishedTimings = new List<EstablisedTiming>();
            if(establishedTimings!=null)
            {
                this.EstablishedTimings.AddRange(establishedTimings);
            }
        }
        /// <summary>
        /// This returns the stored list itself, not a copy, typed as IEnumerable.
        /// </summary>
        public IEnumerable<EstablisedTiming> GetValues()
        {
            return this.EstablishedTimings;
        }
        /// <summary>
        /// The byte order here must match Create, which reads bytes[0], bytes[1] and bytes[2] in
        /// the same order.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> Bytes = new ();
            Bytes.Add(this.CalculateByteOfEstablishedTiming1());
            Bytes.Add(this.CalculateByteOfEstablishedTiming2());
            Bytes.Add(this.CalculateByteOfEstablishedTiming3());
            return Bytes.ToArray();
        }
        /// <summary>
        /// bytes needs at least three entries, or the index throws.
        /// </summary>
        public static EstablishedTimingGroup Create(byte[] bytes)
        {
            // Only the first three entries are read, so any further entries are ignored, and a
            // null array throws on the first index.
            List<EstablisedTiming> timings = new List<EstablisedTiming>();
            timings.AddRange(GetEstablishedTiming1(bytes[0]));
            timings.AddRange(GetEstablishedTiming2(bytes[1]));
            timings.AddRange(GetEstablishedTiming3(bytes[2]));
            return new EstablishedTimingGroup(timings.ToArray());
        }

        public static EDIDBlockItem CreateStore()
        {
            // Empty builds a new instance on each call, so separate stores never share one timing
            // list.
            return new EDIDBlockItem(BlockName, Empty, null, null);
        }
        public static EstablishedTimingGroup Empty
        {
            get
            {
                return new EstablishedTimingGroup(Array.Empty<EstablisedTiming>());
            }
        }
        /// <summary>
        /// bits[i] becomes bit i once the array is reversed into a binary string. So bits[7] is
        /// 0x80 and bits[0] is 0x01, matching the masks in GetEstablishedTiming1.
        /// </summary>
        private byte CalculateByteOfEstablishedTiming1()
        {
            // Each index stands for its bit number, and the switch below only ever changes entries
            // from "0" to "1".
            string[] bits = Enumerable.Repeat("0", 8).ToArray();
            foreach(EstablisedTiming timing in this.EstablishedTimings)
            {
                // Timings that belong to the second or third byte match no case here and leave the
                // bits unchanged.
                switch(timing)
                {
                    case EstablisedTiming.Resolution720x400_88Hz:
                        bits[6] = "1";
                        break;
                    case EstablisedTiming.Resolution640x480_60Hz:
                        bits[5] = "1";
                        break;
                    case EstablisedTiming.Resolution640x480_67Hz:
                        bits[4] = "1";
                        break;
                    case EstablisedTiming.Resolution640x480_72Hz:
                        bits[3] = "1";
                        break;
                    case EstablisedTiming.Resolution640x480_75Hz:
                        bits[2] = "1";
                        break;
                    case EstablisedTiming.Resolution800x600_56Hz:
                        bits[1] = "1";
                        break;
                    case EstablisedTiming.Resolution800x600_60Hz:
                        bits[0] = "1";
                        break;
                    // Resolution720x400_70 takes the top bit, 0x80, which is the first mask that
                    // GetEstablishedTiming1 tests.
                    case EstablisedTiming.Resolution720x400_70:
                        bits[7] = "1";
                        break;
                }
            }
            // For example, 640x480_60Hz alone sets bits[5], which gives "00100000" = 0x20.
            return BitConverter.GetBytes(Convert.ToInt32(String.Join("",bits.Reverse()), 2)).First();
        }
        /// <summary>
        /// The mapping follows the same rule as the first byte: bits[7] is 0x80, down to bits[0] at
        /// 0x01, matching GetEstablishedTiming2.
        /// </summary>
        private byte CalculateByteOfEstablishedTiming2()
        {
            // Eight zero entries are the starting point, so a group with no second-byte timings
            // encodes this byte as 0x00.
            string[] bits = Enumerable.Repeat("0", 8).ToArray();
            foreach (EstablisedTiming timing in this.EstablishedTimings)
            {
                switch (timing)
                {
                    case EstablisedTiming.Resolution800x600_72Hz:
                        bits[7] = "1";
                        break;
                    case EstablisedTiming.Resolution800x600_75Hz:
                        bits[6] = "1";
                        break;
                    case EstablisedTiming.Resolution832x624_75Hz:
                        bits[5] = "1";
                        break;
                    case EstablisedTiming.Resolution1024x768_87Hz:
                        bits[4] = "1";
                        break;
                    case EstablisedTiming.Resolution1024x768_60Hz:
                        bits[3] = "1";
                        break;
                    case EstablisedTiming.Resolution1024x768_70Hz:
                        bits[2] = "1";
                        break;
                    case EstablisedTiming.Resolution1024x768_75Hz:
                        bits[1] = "1";
                        break;
                    case EstablisedTiming.Resolution1280x1024_75Hz:
                        bits[0] = "1";
                        break;
                }
            }
            // The eight-character string always parses to 0 through 255; for example,
            // 1024x768_60Hz alone sets bits[3], which gives "00001000" = 0x08.
            return BitConverter.GetBytes(Convert.ToInt64(String.Join("", bits.Reverse()), 2)).First();
        }
        /// <summary>
        /// Only bit 7 (0x80) is used in the third byte. Timings from the other two bytes leave it
        /// at zero.
        /// </summary>
        private byte CalculateByteOfEstablishedTiming3()
        {
            string[] bits = Enumerable.Repeat("0", 8).ToArray();
            foreach (EstablisedTiming timing in this.EstablishedTimings)
            {
                // A duplicate of this timing simply sets the same entry again.
                if(timing==EstablisedTiming.Resolution1152x870_75Hz)
                {
                    bits[7] = "1";
                }
            }
            // The result can only be 0x00 or 0x80, since bits[7] is the only entry that can
            // change.
            return BitConverter.GetBytes(Convert.ToInt64(String.Join("", bits.Reverse()), 2)).First();
        }
        /// <summary>
        /// Timings are added from the top bit down, so the decoded order can differ from the order
        /// originally passed to the constructor.
        /// </summary>
        static IEnumerable<EstablisedTiming> GetEstablishedTiming1(byte value)
        {
            List<EstablisedTiming> timings = new ();
            // For example, a value of 0x21 passes the 0x20 and 0x01 tests and yields 640x480_60Hz
            // followed by 800x600_60Hz.
            if ((value & 0x80) != 0) timings.Add(EstablisedTiming.Resolution720x400_70);
            if ((value & 0x40) != 0) timings.Add(EstablisedTiming.Resolution720x400_88Hz);
            if ((value & 0x20) != 0) timings.Add(EstablisedTiming.Resolution640x480_60Hz);
            if ((value & 0x10) != 0) timings.Add(EstablisedTiming.Resolution640x480_67Hz);
            if ((value & 0x08) != 0) timings.Add(EstablisedTiming.Resolution640x480_72Hz);
            if ((value & 0x04) != 0) timings.Add(EstablisedTiming.Resolution640x480_75Hz);
            if ((value & 0x02) != 0) timings.Add(EstablisedTiming.Resolution800x600_56Hz);
            if ((value & 0x01) != 0) timings.Add(EstablisedTiming.Resolution800x600_60Hz);
            return timings;
        }
        /// <summary>
        /// The masks mirror CalculateByteOfEstablishedTiming2; for example, 0x88 yields
        /// 800x600_72Hz then 1024x768_60Hz.
        /// </summary>
        static IEnumerable<EstablisedTiming> GetEstablishedTiming2(byte value)
        {
            List<EstablisedTiming> timings = new();
            if ((value & 0x80) != 0) timings.Add(EstablisedTiming.Resolution800x600_72Hz);
            if ((value & 0x40) != 0) timings.Add(EstablisedTiming.Resolution800x600_75Hz);
            if ((value & 0x20) != 0) timings.Add(EstablisedTiming.Resolution832x624_75Hz);
            if ((value & 0x10) != 0) timings.Add(EstablisedTiming.Resolution1024x768_87Hz);
            if ((value & 0x08) != 0) timings.Add(EstablisedTiming.Resolution1024x768_60Hz);
            if ((value & 0x04) != 0) timings.Add(EstablisedTiming.Resolution1024x768_70Hz);
            if ((value & 0x02) != 0) timings.Add(EstablisedTiming.Resolution1024x768_75Hz);
            if ((value & 0x01) != 0) timings.Add(EstablisedTiming.Resolution1280x1024_75Hz);
            return timings;
        }
        /// <summary>
        /// The low seven bits are never tested, so they are dropped; for example, 0xFF decodes to
        /// one timing and encodes back as 0x80.
        /// </summary>
        static IEnumerable<EstablisedTiming> GetEstablishedTiming3(byte value)
        {
            List<EstablisedTiming> timings = new();
            // This is the only mask tested for the third byte.
            if ((value & 0x80) != 0) timings.Add(EstablisedTiming.Resolution1152x870_75Hz);
            return timings;
        }
    }
}
