/*
 * Models an 18-byte detailed timing record. The bytes are a 2-byte pixel clock in units of 10,000,
 * the 15-byte DetailedTiming block, and one flags byte. The flags byte holds the IsInterrace bit,
 * the stereo mode bits and the SyncSignal bits. ToBytes writes this layout and Create reads it
 * back, with CalculateFlagsByte and the GetIs helpers plus SyncSignal.Create as matching halves
 * for the flags byte. GetBytePositionOfProperty and GetBytesOfProperty map property names onto the
 * same layout, and the second one re-encodes the whole record on every call.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRIVIRIO.EDIDUnsafe
{
    public class DetailedTimingDefinition : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties
    {
        /// <summary>
        /// Held in the units that ToBytes divides by 10,000. The valid range, 10,000 to
        /// 655,350,000, is exactly what fits in the 2-byte field.
        /// </summary>
        public int PixelClock { get; private set; }
        public DetailedTiming DetailedTiming { get; private set; }
        public bool IsInterrace { get; private set; }
        public DecodeOfStereoMode DecodeOfStereoMode { get; private set; }
        public SyncSignal SyncSignal { get; private set; }

        public DetailedTimingDefinition(int pixelClock, DetailedTiming detailedTiming, bool isInterrace, DecodeOfStereoMode decodeOfStereoMode, SyncSignal syncSignal)
        {
            PixelClock = pixelClock;
            DetailedTiming = detailedTiming;
            IsInterrace = isInterrace;
            DecodeOfStereoMode = decodeOfStereoMode;
            SyncSignal = syncSignal;
        }

        /// <summary>
        /// Produces 2 clock bytes, then 15 timing bytes, then 1 flags byte, for 18 in total. It
        /// throws InvalidOperationException if the stereo mode or sync type has no case in
        /// CalculateFlagsByte.
        /// </summary>
        public byte[] ToBytes()
        {
            var bytes = new List<byte>();

            var pixelClockBytes = new byte[2];
            // Integer division drops any remainder below 10,000. For example, 25,175,000 becomes
            // 2517 and reads back as 25,170,000. Taking the first two bytes of BitConverter output
            // gives low byte first on a little-endian host: 2500 becomes C4 09.
            pixelClockBytes = BitConverter.GetBytes(PixelClock / 10000).Take(2).ToArray();
            bytes.AddRange(pixelClockBytes);

            bytes.AddRange(DetailedTiming.ToByte());

            // Flags
            bytes.Add(CalculateFlagsByte());
            return bytes.ToArray();
        }

        /// <summary>
        /// Expects at least 18 bytes, since it reads bytes[17]. Bytes 2 to 16 are handed to
        /// DetailedTiming.Create.
        /// </summary>
        public static DetailedTimingDefinition Create(byte[] bytes)
        {
            // The two clock bytes are widened to an int with zero upper bytes, so the result is 0
            // to 65535 before it is scaled.
            int clock_10khz = BitConverter.ToInt32(new byte[4] { bytes[0], bytes[1], 0, 0 }, 0);
            int clock = clock_10khz * 10000;

            DetailedTiming timing = DetailedTiming.Create(bytes.Skip(2).Take(15).ToArray());

            // All three flag decoders read the same byte 17, each looking at its own bits.
            bool isInterrace = GetIsInterrace(bytes[17]);
            DecodeOfStereoMode mode = GetIsDecodeOfStereoMode(bytes[17]);

            SyncSignal sync = SyncSignal.Create(bytes[17]);

            return new DetailedTimingDefinition(clock, timing, isInterrace, mode, sync);
        }

        /// <summary>
        /// Every access builds a new record: 25,000,000 (2500 units), zero timings, no stereo and
        /// the default sync signal.
        /// </summary>
        public static DetailedTimingDefinition Empty => new(25000000, DetailedTiming.Empty, false, DecodeOfStereoMode.NormalDisplayNoStereo, SyncSignal.Empty);

        /// <summary>
        /// Assembles the flags byte from most significant to least significant bit: IsInterrace,
        /// stereo bit 6, stereo bit 5, two sync-type bits, Parameter1, Parameter2, stereo bit 0.
        /// The switch cases must stay the exact inverse of GetIsDecodeOfStereoMode and
        /// SyncSignal.Create, or values will not survive a round trip.
        /// </summary>
        private byte CalculateFlagsByte()
        {
            string stereo_bit = IsInterrace ? "1" : "0";

            string stereoMode2;
            string leftRightStereo;
            string stereoMode0;
            switch (DecodeOfStereoMode)
            {
                case DecodeOfStereoMode.NormalDisplayNoStereo:
                    stereoMode2 = "0";
                    leftRightStereo = "0";
                    stereoMode0 = "0";
                    break;
                case DecodeOfStereoMode.FieldSequentialStereoRight:
                    stereoMode2 = "0";
                    leftRightStereo = "1";
                    stereoMode0 = "0";
                    break;
                case DecodeOfStereoMode.FieldSequentialStereoLeft:
                    stereoMode2 = "1";
                    leftRightStereo = "0";
                    stereoMode0 = "0";
                    break;
                case DecodeOfStereoMode.TwoWayInterleavedStereoRight:
                    stereoMode2 = "0";
                    leftRightStereo = "1";
                    stereoMode0 = "1";
                    break;
                case DecodeOfStereoMode.TwoWayInterleavedStereoLeft:
                    stereoMode2 = "1";
                    leftRightStereo = "0";
                    stereoMode0 = "1";
                    break;
                case DecodeOfStereoMode.FourWayInterleavedStereo:
                    stereoMode2 = "1";
                    leftRightStereo = "1";
                    stereoMode0 = "0";
                    break;
                case DecodeOfStereoMode.SidebySide:
                    stereoMode2 = "1";
                    leftRightStereo = "1";
                    stereoMode0 = "1";
                    break;
                // An enum value with no case here makes ToBytes and GetBytesOfProperty throw.
                default:
                    throw new InvalidOperationException();
            }

            string syncSignalDefinition2;
            string syncSignalDefinition1;
            switch (SyncSignal.Type)
            {
                case SyncSignalType.AnalogComposite:
                    syncSignalDefinition2 = "0";
                    syncSignalDefinition1 = "0";
                    break;
                case SyncSignalType.BipolarAnalogComposite:
                    syncSignalDefinition2 = "0";
                    syncSignalDefinition1 = "1";
                    break;
                case SyncSignalType.DigitalComposite:
                    syncSignalDefinition2 = "1";
                    syncSignalDefinition1 = "0";
                    break;
                case SyncSignalType.DigitalSeparate:
                    syncSignalDefinition2 = "1";
                    syncSignalDefinition1 = "1";
                    break;
                default:
                    throw new InvalidOperationException();
            }

            string parameter1 = SyncSignal.Parameter1 ? "1" : "0";
            string parameter2 = SyncSignal.Parameter2 ? "1" : "0";

            // Example: not interlaced, no stereo, DigitalSeparate, with both parameters true. The
            // string is "0"+"0"+"0"+"1"+"1"+"1"+"1"+"0" = 0x1E, which SyncSignal.Create reads back
            // as DigitalSeparate, true, true.
            return BitConverter.GetBytes(Convert.ToInt64(stereo_bit + stereoMode2 + leftRightStereo + syncSignalDefinition2 + syncSignalDefinition1 + parameter1 + parameter2 + stereoMode0, 2)).First();
        }

        private static bool GetIsInterrace(byte value)
        {
            return (value & 0b1000_0000) != 0;
        }

        /// <summary>
        /// Uses bits 6 and 5, and bit 0 only when one of those is set. When bits 6 and 5 are both
        /// clear the result is NormalDisplayNoStereo whatever bit 0 holds, so a value written with
        /// bit 0 set reads back as no stereo.
        /// </summary>
        private static DecodeOfStereoMode GetIsDecodeOfStereoMode(byte value)
        {
            bool bit1 = (value & 0b0100_0000) != 0;
            bool bit2 = (value & 0b0010_0000) != 0;
            bool bit3 = (value & 0b0000_0001) != 0;

            if (!bit1 && !bit2)
            {
                return DecodeOfStereoMode.NormalDisplayNoStereo;
            }
            else if (!bit1 && bit2 && !bit3)
            {
                return DecodeOfStereoMode.FieldSequentialStereoRight;
            }
            else if (bit1 && !bit2 && !bit3)
            {
                return DecodeOfStereoMode.FieldSequentialStereoLeft;
            }
            else if (!bit1 && bit2 && bit3)
            {
                return DecodeOfStereoMode.TwoWayInterleavedStereoRight;
            }
            else if (bit1 && !bit2 && bit3)
            {
                return DecodeOfStereoMode.TwoWayInterleavedStereoLeft;
            }
            else if (bit1 && bit2 && !bit3)
            {
                return DecodeOfStereoMode.FourWayInterleavedStereo;
            }
            else if (bit1 && bit2 && bit3)
            {
                return DecodeOfStereoMode.SidebySide;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Checks the pixel clock range and the nested timing block. The flags are not checked.
        /// </summary>
        public bool ValidateValid()
        {
            if (!ValidatablePixelClock())
            {
                return false;
            }

            if (!DetailedTiming.ValidateValid())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Names only PixelClock. An invalid DetailedTiming makes ValidateValid false without
        /// adding any name here.
        /// </summary>
        public IEnumerable<string> IllegalProperties()
        {
            var illegalProperties = new List<string>();

            if (!ValidatablePixelClock())
            {
                illegalProperties.Add(nameof(PixelClock));
            }

            return illegalProperties;
        }

        /// <summary>
        /// Positions are offsets into the 18-byte ToBytes layout. The three flag properties all map
        /// to byte 17, and an unknown name gives an empty list.
        /// </summary>
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            var positions = new List<int>();

            if (propertyName == nameof(PixelClock))
            {
                positions.AddRange(Enumerable.Range(0, 2));
            }
            else if (propertyName == nameof(DetailedTiming))
            {
                positions.AddRange(Enumerable.Range(2, 15));
            }
            else if (propertyName == nameof(IsInterrace))
            {
                positions.Add(17);
            }
            else if (propertyName == nameof(DecodeOfStereoMode))
            {
                positions.Add(17);
            }
            else if (propertyName == nameof(SyncSignal))
            {
                positions.Add(17);
            }

            return positions;
        }

        /// <summary>
        /// Re-encodes the whole record for each lookup and slices out the same ranges that
        /// GetBytePositionOfProperty reports. The flag properties all return the whole shared byte
        /// 17.
        /// </summary>
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            var positions = new List<byte>();

            if (propertyName == nameof(PixelClock))
            {
                positions.AddRange(ToBytes().Take(2));
            }
            else if (propertyName == nameof(DetailedTiming))
            {
                positions.AddRange(ToBytes().Skip(2).Take(15));
            }
            else if (propertyName == nameof(IsInterrace))
            {
                positions.AddRange(ToBytes().Skip(17).Take(1));
            }
            else if (propertyName == nameof(DecodeOfStereoMode))
            {
                positions.AddRange(ToBytes().Skip(17).Take(1));
            }
            else if (propertyName == nameof(SyncSignal))
            {
                positions.AddRange(ToBytes().Skip(17).Take(1));
            }

            return positions;
        }

        /// <summary>
        /// The bounds match 1 to 65535 units of 10,000 after the division in ToBytes.
        /// </summary>
        private bool ValidatablePixelClock()
        {
            if (PixelClock < 10000)
            {
                return false;
            }

            if (655350000 < PixelClock)
            {
                return false;
            }

            return true;
        }
    }
}
