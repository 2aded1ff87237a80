/*
 * Packs the horizontal and vertical timing values of one display mode into a fixed 15-byte block
 * and unpacks them again. Each direction is a DetailedTimingOfDirection. ToByte and Create are
 * mirror images, so a value written by ToByte reads back unchanged through Create as long as every
 * field is inside the bit width its slot holds. Validation is delegated to the two direction
 * objects. DetailedTimingDefinition places this block at bytes 2 to 16 of its 18-byte layout.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    public class DetailedTiming : IValidatableValid
    {
        public DetailedTimingOfDirection Horizontal { get; private set; }
        public DetailedTimingOfDirection Vertical { get; private set; }

        public DetailedTiming(DetailedTimingOfDirection horizontal, DetailedTimingOfDirection vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        /// <summary>
        /// Builds each byte by formatting a value as a zero-padded binary string, cutting out the
        /// needed bits and parsing them back. BitConverter.GetBytes(...).First() then takes the
        /// lowest byte of the parsed long on a little-endian host. Fields wider than eight bits are
        /// split into a low byte and high bits, and the high bits share a byte with another field.
        /// </summary>
        public byte[] ToByte()
        {
            byte[] bytes = new byte[15];

            byte byte1 = 0;
            byte byte2 = 0;
            // Active and Blanking are treated as 12-bit values: Substring(4, 8) is the low eight
            // bits and Substring(0, 4) the high nibble. For example, Active 1920 is
            // "011110000000", so byte1 is 0x80; Blanking 280 is "000100011000", so byte2 is 0x18.
            // This depends on the value fitting in 12 bits, because a longer string would move the
            // bits the substrings select.
            string horizontalActive = Convert.ToString(Horizontal.Active, 2).PadLeft(12, '0');
            byte1 = BitConverter.GetBytes(Convert.ToInt64(horizontalActive.Substring(4, 8), 2)).First();
            string horizontalBlank = Convert.ToString(Horizontal.Blanking, 2).PadLeft(12, '0');
            byte2 = BitConverter.GetBytes(Convert.ToInt64(horizontalBlank.Substring(4, 8), 2)).First();


            // The high nibble of Active goes in the upper four bits and the high nibble of
            // Blanking in the lower four. In the 1920/280 example this is "0111" + "0001" = 0x71.
            byte byte3 = BitConverter.GetBytes(Convert.ToInt64(horizontalActive.Substring(0, 4) + horizontalBlank.Substring(0, 4), 2)).First();


            byte byte4 = 0;
            byte byte5 = 0;
            byte byte6 = 0;
            string verticalActive = Convert.ToString(Vertical.Active, 2).PadLeft(12, '0');
            string verticalBlanking = Convert.ToString(Vertical.Blanking, 2).PadLeft(12, '0');

            // The vertical Active and Blanking use the same low-byte plus shared-high-nibble
            // layout as the horizontal pair, in bytes 3 to 5.
            byte4 = BitConverter.GetBytes(Convert.ToInt64(verticalActive.Substring(4, 8), 2)).First();
            byte5 = BitConverter.GetBytes(Convert.ToInt64(verticalBlanking.Substring(4, 8), 2)).First();
            byte6 = BitConverter.GetBytes(Convert.ToInt64(verticalActive.Substring(0, 4) + verticalBlanking.Substring(0, 4), 2)).First();



            byte byte7 = 0;
            // Horizontal sync offset and pulse width are padded to 10 bits. Their low eight bits
            // fill byte7 and byte8, and their top two bits go into byte10.
            string horizontalSyncOffset = Convert.ToString(Horizontal.SyncOffset, 2).PadLeft(10, '0');
            byte7 = BitConverter.GetBytes(Convert.ToInt64(horizontalSyncOffset.Substring(2, 8), 2)).First();
            byte byte8 = 0;
            string horizontalSyncPulseWidth = Convert.ToString(Horizontal.SyncPulseWidth, 2).PadLeft(10, '0');
            byte8 = BitConverter.GetBytes(Convert.ToInt64(horizontalSyncPulseWidth.Substring(2, 8), 2)).First();



            byte byte9 = 0;
            // Vertical sync offset and pulse width are padded to only 6 bits. Their low four bits
            // share byte9, with the offset in the upper nibble and the width in the lower nibble.
            string verticalSyncOffset = Convert.ToString(Vertical.SyncOffset, 2).PadLeft(6, '0');
            string verticalSyncPulseWidth = Convert.ToString(Vertical.SyncPulseWidth, 2).PadLeft(6, '0');
            byte9 = BitConverter.GetBytes(Convert.ToInt64(verticalSyncOffset.Substring(2, 4) + verticalSyncPulseWidth.Substring(2, 4), 2)).First();


            byte byte10 = 0;
            // byte10 gathers the top two bits of the four sync fields, from most to least
            // significant: horizontal offset, horizontal width, vertical offset, vertical width.
            byte10 = BitConverter.GetBytes(Convert.ToInt64(horizontalSyncOffset.Substring(0, 2) + horizontalSyncPulseWidth.Substring(0, 2) + verticalSyncOffset.Substring(0, 2) + verticalSyncPulseWidth.Substring(0, 2), 2)).First();


            byte byte11 = 0;
            byte byte12 = 0;
            byte byte13 = 0;
            string horizontalImageSize = Convert.ToString(Horizontal.ImageSize, 2).PadLeft(12, '0');
            string verticalImageSize = Convert.ToString(Vertical.ImageSize, 2).PadLeft(12, '0');


            byte11 = BitConverter.GetBytes(Convert.ToInt64(horizontalImageSize.Substring(4, 8), 2)).First();
            byte12 = BitConverter.GetBytes(Convert.ToInt64(verticalImageSize.Substring(4, 8), 2)).First();
            // Image sizes use the 12-bit split again. Their low bytes go to positions 10 and 11,
            // and their high nibbles share position 12, with the horizontal nibble first.
            byte13 = BitConverter.GetBytes(Convert.ToInt64(horizontalImageSize.Substring(0, 4) + verticalImageSize.Substring(0, 4), 2)).First();

            // Border is written as the lowest byte of the int, so only values from 0 to 255 keep
            // their value.
            byte byte14 = BitConverter.GetBytes(Horizontal.Boader).First();
            byte byte15 = BitConverter.GetBytes(Vertical.Boader).First();

            bytes[00] = byte1;
            bytes[01] = byte2;
            bytes[02] = byte3;
            bytes[03] = byte4;
            bytes[04] = byte5;
            bytes[05] = byte6;
            bytes[06] = byte7;
            bytes[07] = byte8;
            bytes[08] = byte9;
            bytes[09] = byte10;
            bytes[10] = byte11;
            bytes[11] = byte12;
            bytes[12] = byte13;
            bytes[13] = byte14;
            bytes[14] = byte15;

            return bytes;
        }

        /// <summary>
        /// Reverses ToByte by turning every byte into an 8-character binary string and
        /// concatenating the high bits in front of the low byte before parsing. The input needs at
        /// least 15 bytes, because indexing s past its end throws. Bytes beyond 15 are formatted
        /// but not read.
        /// </summary>
        public static DetailedTiming Create(byte[] bytes)
        {
            List<string> s = bytes.Select(s => Convert.ToString(s, 2).PadLeft(8, '0')).ToList();

            int hActive = Convert.ToInt32(s[2].Substring(0, 4) + s[0], 2);
            int hBlanking = Convert.ToInt32(s[2].Substring(4, 4) + s[1], 2);
            int hSyncOffset = Convert.ToInt32(s[9].Substring(0, 2) + s[6], 2);
            int hSyncPulseWidth = Convert.ToInt32(s[9].Substring(2, 2) + s[7], 2);
            int hImageSize = Convert.ToInt32(s[12].Substring(0, 4) + s[10], 2);
            int hBorder = Convert.ToInt32(s[13], 2);

            int vActive = Convert.ToInt32(s[5].Substring(0, 4) + s[3], 2);
            int vBlanking = Convert.ToInt32(s[5].Substring(4, 4) + s[4], 2);
            // The vertical sync fields are rebuilt as 6-bit values: two bits from byte 9 followed
            // by one nibble of byte 8.
            int vSyncOffset = Convert.ToInt32(s[9].Substring(4, 2) + s[8].Substring(0, 4), 2);
            int vSyncPulseWidth = Convert.ToInt32(s[9].Substring(6, 2) + s[8].Substring(4, 4), 2);
            int vImageSize = Convert.ToInt32(s[12].Substring(4, 4) + s[11], 2);
            int vBorder = Convert.ToInt32(s[14], 2);


            DetailedTimingOfDirection horizontal = new(hActive, hBlanking, hSyncOffset, hSyncPulseWidth, hImageSize, hBorder);

            DetailedTimingOfDirection vertical = new(vActive, vBlanking, vSyncOffset, vSyncPulseWidth, vImageSize, vBorder);

            return new DetailedTiming(horizontal, vertical);
        }

        public bool ValidateValid()
        {
            if (!Horizontal.ValidateValid())
            {
                return false;
            }

            if (!Vertical.ValidateValid())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports only Horizontal or Vertical as a whole. To find which field inside a direction
        /// failed, call that direction's own IllegalProperties.
        /// </summary>
        public IEnumerable<string> IllegalProperties()
        {
            var illegalProperties = new List<string>();

            if (!Horizontal.ValidateValid())
            {
                illegalProperties.Add(nameof(Horizontal));
            }

            if (!Vertical.ValidateValid())
            {
                illegalProperties.Add(nameof(Vertical));
            }

            return illegalProperties;
        }

        /// <summary>
        /// Every access returns a new instance with all-zero timings in both directions.
        /// </summary>
        public static DetailedTiming Empty => new(DetailedTimingOfDirection.Empty, DetailedTimingOfDirection.Empty);
    }
}
