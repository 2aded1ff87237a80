/*
 * Packs four X/Y coordinate pairs named Red, Green, Blue and White into a 10-byte block and reads
 * them back. Each coordinate becomes a 10-bit value split into an upper byte and two low bits. The
 * low bits of red and green share byte 0, those of blue and white share byte 1, and bytes 2 to 9
 * hold the upper bytes in the order red X, red Y, green X, green Y, blue X, blue Y, white X, white
 * Y. ToBytes and Create follow this layout in opposite directions, and the property lookups
 * return, per colour, the shared low-bit byte plus its two upper bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIVIRIO.EDIDUnsafe
{
    public class Photophor : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties, IBlockName
    {
        public static string BlockName { get; } = "Photophor";
        public PhotophorColor Red { get; private set; } = null!;
        public PhotophorColor Green { get; private set; } = null!;
        public PhotophorColor Blue { get; private set; } = null!;
        public PhotophorColor White { get; private set; } = null!;
        public Photophor(PhotophorColor red,PhotophorColor green,PhotophorColor blue,PhotophorColor white) 
        {
            this.Red = red;
            this.Green = green;
            this.Blue = blue;
            this.White = white;
        }

        public byte[] ToBytes()
        {
            List<byte> bytes = new();
            // Only the first 10 characters of each binary string are used: characters 0 to 7
            // become the coordinate's upper byte and characters 8 and 9 its two low bits.
            string redX = BitConverterBRIVIRIO.ToBinaryString(this.Red.X).Substring(0, 10);
            string redY = BitConverterBRIVIRIO.ToBinaryString(this.Red.Y).Substring(0, 10);
            string greenX = BitConverterBRIVIRIO.ToBinaryString(this.Green.X).Substring(0, 10);
            string greenY = BitConverterBRIVIRIO.ToBinaryString(this.Green.Y).Substring(0, 10);
            string blueX = BitConverterBRIVIRIO.ToBinaryString(this.Blue.X).Substring(0, 10);
            string blueY = BitConverterBRIVIRIO.ToBinaryString(this.Blue.Y).Substring(0, 10);
            string whiteX = BitConverterBRIVIRIO.ToBinaryString(this.White.X).Substring(0, 10);
            string whiteY = BitConverterBRIVIRIO.ToBinaryString(this.White.Y).Substring(0, 10);
            // Byte 0 collects two low bits per coordinate, most significant first, in the order
            // red X, red Y, green X, green Y; lowBits1 does the same for blue and white.
            string lowBits0 = redX.Substring(8, 1) + redX.Substring(9, 1) + redY.Substring(8, 1) + redY.Substring(9, 1) + greenX.Substring(8, 1) + greenX.Substring(9, 1) + greenY.Substring(8, 1) + greenY.Substring(9, 1);
            string lowBits1 = blueX.Substring(8, 1) + blueX.Substring(9, 1) + blueY.Substring(8, 1) + blueY.Substring(9, 1) + whiteX.Substring(8, 1) + whiteX.Substring(9, 1) + whiteY.Substring(8, 1) + whiteY.Substring(9, 1);
            string upperRedX = redX.Substring(0,8);
            string upperRedY = redY.Substring(0,8);
            string upperGreenX = greenX.Substring(0, 8);
            string upperGreenY = greenY.Substring(0, 8);
            string upperBlueX = blueX.Substring(0, 8);
            string upperBlueY = blueY.Substring(0, 8);
            string upperWhiteX = whiteX.Substring(0, 8);
            string upperWhiteY = whiteY.Substring(0, 8);
            // Each string here has eight binary digits, so the parsed value is at most 255, and on
            // little-endian platforms the first byte of the BitConverter output holds it whole.
            bytes.Add(BitConverter.GetBytes(Convert.ToInt64(lowBits0, 2)).First());
            bytes.Add(BitConverter.GetBytes(Convert.ToInt64(lowBits1, 2)).First());
            bytes.Add(BitConverter.GetBytes(Convert.ToInt64(upperRedX, 2)).First());
            bytes.Add(BitConverter.GetBytes(Convert.ToInt64(upperRedY, 2)).First());
            bytes.Add(BitConverter.GetBytes(Convert.ToInt64(upperGreenX, 2)).First());
            bytes.Add(BitConverter.GetBytes(Convert.ToInt64(upperGreenY, 2)).First());
            bytes.Add(BitConverter.GetBytes(Convert.ToInt64(upperBlueX, 2)).First());
            bytes.Add(BitConverter.GetBytes(Convert.ToInt64(upperBlueY, 2)).First());
            bytes.Add(BitConverter.GetBytes(Convert.ToInt64(upperWhiteX, 2)).First());
            bytes.Add(BitConverter.GetBytes(Convert.ToInt64(upperWhiteY, 2)).First());
            return bytes.ToArray();
        }

        public static EDIDBlockItem CreateStore()
        {
            return new EDIDBlockItem(BlockName, Empty, null, null);
        }
        /// <summary>
        /// Returns a new instance with all four points at (0, 0) on every access, and such points
        /// pass validation.
        /// </summary>
        public static Photophor Empty
        {
            get
            {
                return new Photophor(PhotophorColor.Empty, PhotophorColor.Empty, PhotophorColor.Empty, PhotophorColor.Empty);
            }
        }
        /// <summary>
        /// Needs at least 10 bytes; a shorter array throws IndexOutOfRangeException.
        /// </summary>
        public static Photophor Create(byte[] bytes)
        {
            // PadLeft keeps each byte at exactly eight digits, most significant first, so the
            // fixed Substring offsets below line up even for small values such as 3, which becomes
            // 00000011.
            string binary0 = Convert.ToString(bytes[0], 2).PadLeft(8,'0');
            string binary1 = Convert.ToString(bytes[1], 2).PadLeft(8,'0');
            string binary2 = Convert.ToString(bytes[2], 2).PadLeft(8,'0');
            string binary3 = Convert.ToString(bytes[3], 2).PadLeft(8,'0');
            string binary4 = Convert.ToString(bytes[4], 2).PadLeft(8,'0');
            string binary5 = Convert.ToString(bytes[5], 2).PadLeft(8,'0');
            string binary6 = Convert.ToString(bytes[6], 2).PadLeft(8,'0');
            string binary7 = Convert.ToString(bytes[7], 2).PadLeft(8,'0');
            string binary8 = Convert.ToString(bytes[8], 2).PadLeft(8,'0');
            string binary9 = Convert.ToString(bytes[9], 2).PadLeft(8,'0');
            // Each 10-digit string is the upper byte followed by two bits from the shared byte;
            // for example, bytes[2] = 160 and bytes[0] = 128 give 10100000 + 10 = 1010000010 for
            // red X.
            var redX = BitConverterBRIVIRIO.BinaryStringToDouble(binary2 + binary0.Substring(0,2));
            var redY = BitConverterBRIVIRIO.BinaryStringToDouble(binary3 + binary0.Substring(2,2));
            var greenX = BitConverterBRIVIRIO.BinaryStringToDouble(binary4 + binary0.Substring(4, 2));
            var greenY = BitConverterBRIVIRIO.BinaryStringToDouble(binary5 + binary0.Substring(6, 2));
            var blueX = BitConverterBRIVIRIO.BinaryStringToDouble(binary6 + binary1.Substring(0, 2));
            var blueY = BitConverterBRIVIRIO.BinaryStringToDouble(binary7 + binary1.Substring(2, 2));
            var whiteX = BitConverterBRIVIRIO.BinaryStringToDouble(binary8 + binary1.Substring(4, 2));
            var whiteY = BitConverterBRIVIRIO.BinaryStringToDouble(binary9 + binary1.Substring(6, 2));
            var red = new PhotophorColor(redX, redY);
            var green = new PhotophorColor(greenX, greenY);
            var blue = new PhotophorColor(blueX, blueY);
            var white = new PhotophorColor(whiteX, whiteY);
            return new Photophor(red, green, blue, white);
        }
        /// <summary>
        /// Returns false at the first colour that fails, whereas IllegalProperties checks all four
        /// and names each failing colour rather than its X or Y.
        /// </summary>
        public bool ValidateValid()
        {
            if (!this.Red.ValidateValid()) return false;
            if (!this.Green.ValidateValid()) return false;
            if (!this.Blue.ValidateValid()) return false;
            if (!this.White.ValidateValid()) return false;
            return true;
        }
        public IEnumerable<string> IllegalProperties()
        {
            List< string> properties = new();
            if (!this.Red.ValidateValid()) properties.Add(nameof(Red));
            if (!this.Green.ValidateValid()) properties.Add(nameof(Green));
            if (!this.Blue.ValidateValid()) properties.Add(nameof(Blue));
            if (!this.White.ValidateValid()) properties.Add(nameof(White));
            return properties;
        }
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            List<int> bytePositions = new();
            if (propertyName == nameof(Red))
            {
                // These offsets match ToBytes: red shares byte 0 with green and owns upper bytes 2
                // and 3.
                bytePositions.AddRange([0,2,3]);
            }
            else if (propertyName == nameof(Green))
            {
                bytePositions.AddRange([0,4,5]);
            }
            else if (propertyName == nameof(Blue))
            {
                // Blue and white share low-bit byte 1.
                bytePositions.AddRange([1,6,7]);
            }
            else if (propertyName == nameof(White))
            {
                bytePositions.AddRange([1,8,9]);
            }
            return bytePositions;
        }

        /// <summary>
        /// Unknown names return an empty sequence.
        /// </summary>
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            List<byte> bytes = new();
            if (propertyName == nameof(Red))
            {
                // Gives three bytes, the shared low-bit byte first and then the two upper bytes;
                // ToBytes runs again for each Take, so every call re-encodes all four points.
                bytes.AddRange(this.ToBytes().Take(1));
                bytes.AddRange(this.ToBytes().Skip(2).Take(2));
            }
            else if (propertyName == nameof(Green))
            {
                bytes.AddRange(this.ToBytes().Take(1));
                bytes.AddRange(this.ToBytes().Skip(4).Take(2));
            }
            else if (propertyName == nameof(Blue))
            {
                bytes.AddRange(this.ToBytes().Skip(1).Take(1));
                bytes.AddRange(this.ToBytes().Skip(6).Take(2));
            }
            else if (propertyName == nameof(White))
            {
                bytes.AddRange(this.ToBytes().Skip(1).Take(1));
                bytes.AddRange(this.ToBytes().Skip(8).Take(2));
            }
            return bytes;
        }
    }
}
