/*
 * Models an 18-byte monitor range limits descriptor. It holds four rate bytes, a pixel clock
 * stored in tenths, and an 8-byte GTFSupport tail that is either null or a SecondaryGTFSupported.
 * Create reads bytes 5 to 9 and hands everything from byte 10 onward to CalculateGTFSupport.
 * ToBytes writes five fixed header bytes, the five values and the eight GTF bytes. The validation
 * methods check the five numeric fields. The property-position helpers index into the ToBytes
 * layout, and GetBytesOfProperty re-encodes the whole descriptor on every call.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    public class MonitorRangeLimits : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties
    {
        public int VerticalRateMin { get; private set; }
        public int VerticalRateMax { get; private set; }
        public int HorizontalRateMin { get; private set; }
        public int HorizontalRateMax { get; private set; }
        public int PixelClock { get; private set; }
        /// <summary>
        /// Typed as object so that it can hold null or a SecondaryGTFSupported. Unlike the other
        /// properties it has a public setter, so it can be replaced after construction.
        /// </summary>
        public object? GTFSupport
        {
            get;
            set;
        }

        public MonitorRangeLimits(int verticalRateMin, int verticalRateMax, int horizontalRateMin, int horizontalRateMax, int pixelClock, object? gtfSupport)
        {
            VerticalRateMin = verticalRateMin;
            VerticalRateMax = verticalRateMax;
            HorizontalRateMin = horizontalRateMin;
            HorizontalRateMax = horizontalRateMax;
            PixelClock = pixelClock;
            GTFSupport = gtfSupport;
        }

        /// <summary>
        /// Bytes 0 to 4 are not read. The input needs at least 18 bytes, because
        /// CalculateGTFSupport may compare eight bytes starting at offset 10.
        /// </summary>
        public static MonitorRangeLimits Create(byte[] bytes)
        {
            int verticalRateMin = bytes[5];
            int verticalRateMax = bytes[6];
            int horizontalRateMin = bytes[7];
            int horizontalRateMax = bytes[8];
            // The stored byte counts units of 10, so 165 becomes 1650. ValidatePixelClock enforces
            // the matching range and step.
            int pixelClock = bytes[9] * 10;

            object? gtfSupport = CalculateGTFSupport(bytes.Skip(10).ToArray());

            return new MonitorRangeLimits(verticalRateMin, verticalRateMax, horizontalRateMin, horizontalRateMax, pixelClock, gtfSupport);
        }

        /// <summary>
        /// Emits five fixed header bytes at positions 0 to 4, then one byte each for the four rates
        /// and the pixel clock, then the GTF tail. Each value keeps only its lowest byte, so it
        /// must stay within the ranges the validation methods check.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> bytes = new()
            {
                0x00,
                0x00,
                0x00,
                0xFD,
                0x00,
                BitConverter.GetBytes(VerticalRateMin).First(),
                BitConverter.GetBytes(VerticalRateMax).First(),
                BitConverter.GetBytes(HorizontalRateMin).First(),
                BitConverter.GetBytes(HorizontalRateMax).First(),
                BitConverter.GetBytes(PixelClock / 10).First()
            };
            // The tail is eight bytes for null or any other non-SecondaryGTFSupported object. With
            // a SecondaryGTFSupported it is whatever that object's ToByte returns.
            bytes.AddRange(CalculateBytesOfGTFSupport());

            return bytes.ToArray();
        }

        /// <summary>
        /// The null pattern is 0x00, then line feed 0x0A, then six spaces (0x20);
        /// CalculateGTFSupport reads this back as null.
        /// </summary>
        public byte[] CalculateBytesOfGTFSupport()
        {
            // Starts as eight zero bytes, so a non-null GTFSupport of any other type is written as
            // zeros.
            byte[] bytes = new byte[8];
            if (GTFSupport is null)
            {
                bytes[0] = 0x00;
                bytes[1] = 0x0A;
                bytes[2] = 0x20;
                bytes[3] = 0x20;
                bytes[4] = 0x20;
                bytes[5] = 0x20;
                bytes[6] = 0x20;
                bytes[7] = 0x20;
            }
            else if (GTFSupport is SecondaryGTFSupported secondaryGTFSupported)
            {
                bytes = secondaryGTFSupported.ToByte();
            }

            return bytes;
        }

        /// <summary>
        /// Recognises the null pattern, or a first byte of 0x02 followed by 0x00, which it hands to
        /// SecondaryGTFSupported.Create. Any other content, including eight zeros, also yields
        /// null, so such values do not survive a round trip.
        /// </summary>
        public static object? CalculateGTFSupport(byte[] bytes)
        {
            if (bytes[0] == 0x00 && bytes[1] == 0x0A && bytes[2] == 0x20 && bytes[3] == 0x20 && bytes[4] == 0x20 && bytes[5] == 0x20 && bytes[6] == 0x20 && bytes[7] == 0x20)
            {
                return null;
            }
            else if (bytes[0] == 0x02 && bytes[1] == 0x00)
            {
                return SecondaryGTFSupported.Create(bytes);
            }

            return null;
        }

        /// <summary>
        /// Checks the rates and the pixel clock in order and stops at the first failure. GTFSupport
        /// is not checked.
        /// </summary>
        public bool ValidateValid()
        {
            if (!ValidateVerticalRateMin())
            {
                return false;
            }

            if (!ValidateVerticalRateMax())
            {
                return false;
            }

            if (!ValidateHorizontalRateMin())
            {
                return false;
            }

            if (!ValidateHorizontalRateMax())
            {
                return false;
            }

            if (!ValidatePixelClock())
            {
                return false;
            }

            return true;
        }

        private bool ValidateVerticalRateMin()
        {
            if (VerticalRateMin < 1)
            {
                return false;
            }

            if (255 < VerticalRateMin)
            {
                return false;
            }

            return true;
        }

        private bool ValidateVerticalRateMax()
        {
            if (VerticalRateMax < 1)
            {
                return false;
            }

            if (255 < VerticalRateMax)
            {
                return false;
            }

            return true;
        }

        private bool ValidateHorizontalRateMin()
        {
            if (HorizontalRateMin < 1)
            {
                return false;
            }

            if (255 < HorizontalRateMin)
            {
                return false;
            }

            return true;
        }

        private bool ValidateHorizontalRateMax()
        {
            if (HorizontalRateMax < 1)
            {
                return false;
            }

            if (255 < HorizontalRateMax)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The pixel clock must be a multiple of 10 between 0 and 2550, so that dividing by 10
        /// gives a value from 0 to 255 that fits the byte. Note that this allows 0, while the rate
        /// checks require at least 1.
        /// </summary>
        private bool ValidatePixelClock()
        {
            if (PixelClock % 10 != 0)
            {
                return false;
            }

            if (PixelClock < 0)
            {
                return false;
            }

            if (2550 < PixelClock)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs all five checks and lists each failing name in the same order as ValidateValid.
        /// </summary>
        public IEnumerable<string> IllegalProperties()
        {
            var illegalProperties = new List<string>();

            if (!ValidateVerticalRateMin())
            {
                illegalProperties.Add(nameof(VerticalRateMin));
            }

            if (!ValidateVerticalRateMax())
            {
                illegalProperties.Add(nameof(VerticalRateMax));
            }

            if (!ValidateHorizontalRateMin())
            {
                illegalProperties.Add(nameof(HorizontalRateMin));
            }

            if (!ValidateHorizontalRateMax())
            {
                illegalProperties.Add(nameof(HorizontalRateMax));
            }

            if (!ValidatePixelClock())
            {
                illegalProperties.Add(nameof(PixelClock));
            }

            return illegalProperties;
        }

        /// <summary>
        /// Offsets refer to the ToBytes layout. GTFSupport and any unknown name give an empty list.
        /// </summary>
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            var positions = new List<int>();

            if (propertyName == nameof(VerticalRateMin))
            {
                positions.Add(5);
            }
            else if (propertyName == nameof(VerticalRateMax))
            {
                positions.Add(6);
            }
            else if (propertyName == nameof(HorizontalRateMin))
            {
                positions.Add(7);
            }
            else if (propertyName == nameof(HorizontalRateMax))
            {
                positions.Add(8);
            }
            else if (propertyName == nameof(PixelClock))
            {
                positions.Add(9);
            }

            return positions;
        }

        /// <summary>
        /// Calls ToBytes for each lookup and returns the single byte at the position
        /// GetBytePositionOfProperty reports for the same name.
        /// </summary>
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            var positions = new List<byte>();

            if (propertyName == nameof(VerticalRateMin))
            {
                positions.AddRange(ToBytes().Skip(5).Take(1));
            }
            else if (propertyName == nameof(VerticalRateMax))
            {
                positions.AddRange(ToBytes().Skip(6).Take(1));
            }
            else if (propertyName == nameof(HorizontalRateMin))
            {
                positions.AddRange(ToBytes().Skip(7).Take(1));
            }
            else if (propertyName == nameof(HorizontalRateMax))
            {
                positions.AddRange(ToBytes().Skip(8).Take(1));
            }
            else if (propertyName == nameof(PixelClock))
            {
                positions.AddRange(ToBytes().Skip(9).Take(1));
            }

            return positions;
        }
    }
}
