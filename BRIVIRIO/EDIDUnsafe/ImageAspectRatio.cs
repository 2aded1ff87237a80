/*
 * Packs and unpacks one byte that holds an aspect ratio in its top two bits and a refresh rate,
 * minus 60, in its low six bits. Create decodes a byte and ToByte encodes one. Both properties
 * share that single byte, so the position and bytes lookups return byte 0 and the whole encoded
 * byte for either name. Validation checks only the refresh rate.
 */
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// 画像サイズ
    /// </summary>
    public class ImageAspectRatio
    {
        /// <summary>
        /// 画像アスペクト比
        /// </summary>
        public Aspect Aspect { get; private set; }

        /// <summary>
        /// リフレッシュレート
        /// </summary>
        public int RefreshRate { get; private set; }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="aspect">アスペクト比</param>
        /// <param name="refreshRate">リフレッシュレート</param>
        public ImageAspectRatio(Aspect aspect, int refreshRate)
        {
            Aspect = aspect;
            RefreshRate = refreshRate;
        }

        /// <summary>
        /// バイトに変換
        /// </summary>
        public byte ToByte()
        {
            // result[i] holds bit i, with index 0 the least significant bit; the array is reversed
            // before joining so the most significant bit comes first in the string.
            string[] result = new string[8];
            if (Aspect == Aspect.Ratio16_10)
            {
                result[7] = "0";
                result[6] = "0";
            }
            else if (Aspect == Aspect.Ratio4_3)
            {
                result[7] = "0";
                result[6] = "1";
            }
            else if (Aspect == Aspect.Ratio5_4)
            {
                result[7] = "1";
                result[6] = "0";
            }
            else if (Aspect == Aspect.Ratio16_9)
            {
                result[7] = "1";
                result[6] = "1";
            }
            else
            {
                // Any Aspect value other than these four, such as an integer cast to the enum,
                // cannot be encoded and throws.
                throw new InvalidOperationException();
            }

            // The rate is stored as its offset from 60 in six bits, so 60-123 fits exactly; for
            // example, 75 Hz gives 15, which is "001111".
            string bit = Convert.ToString(RefreshRate - 60, 2).PadLeft(6, '0');
            result[5] = bit.Substring(0, 1);
            result[4] = bit.Substring(1, 1);
            result[3] = bit.Substring(2, 1);
            result[2] = bit.Substring(3, 1);
            result[1] = bit.Substring(4, 1);
            result[0] = bit.Substring(5, 1);

            // The eight-character binary string is parsed as a number, and the first byte of
            // BitConverter's output is taken, which is the low byte on little-endian platforms;
            // 16:9 at 75 Hz gives "11001111", which is 0xCF.
            return BitConverter.GetBytes(Convert.ToInt64(string.Join("", result.Reverse().ToArray()), 2)).First();
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="value">入力値</param>
        public static ImageAspectRatio Create(byte value)
        {
            // Bit 7 (128) and bit 6 (64) together select one of four ratios.
            bool bool1 = (value & 128) != 0;
            bool bool2 = (value & 64) != 0;
            // This default is always overwritten, because the four branches below cover every
            // combination of the two flags.
            Aspect aspect = Aspect.Ratio16_10;
            if (!bool1 && !bool2)
            {
                aspect = Aspect.Ratio16_10;
            }
            else if (!bool1 && bool2)
            {
                aspect = Aspect.Ratio4_3;
            }
            else if (bool1 && !bool2)
            {
                aspect = Aspect.Ratio5_4;
            }
            else if (bool1 && bool2)
            {
                aspect = Aspect.Ratio16_9;
            }

            // Taking characters 2-7 of the padded binary string reads the low six bits; 0xCF gives
            // "11001111", then "001111" = 15, then 75 Hz.
            int refreshRate = Convert.ToInt32(Convert.ToString(value, 2).PadLeft(8, '0').Substring(2, 6), 2) + 60;
            return new ImageAspectRatio(aspect, refreshRate);
        }

        /// <summary>
        /// 空
        /// </summary>
        public static ImageAspectRatio Empty
        {
            get
            {
                // Empty is 4:3 at 60 Hz, which ToByte encodes as 0x40.
                return new ImageAspectRatio(Aspect.Ratio4_3, 60);
            }
        }

        /// <summary>
        /// リフレッシュレートの検証
        /// </summary>
        private bool ValidateRefreshRate()
        {
            if (RefreshRate < 60)
            {
                return false;
            }

            // 123 is 60 plus 63, the largest offset that six bits can hold.
            if (123 < RefreshRate)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the refresh rate is checked here; an undefined Aspect is not reported but makes
        /// ToByte throw.
        /// </summary>
        public bool ValidateValid()
        {
            if (!ValidateRefreshRate())
            {
                return false;
            }

            return true;
        }

        public IEnumerable<string> IllegalProperties()
        {
            List<string> list = new List<string>();
            if (!ValidateRefreshRate())
            {
                list.Add(nameof(RefreshRate));
            }

            return list;
        }

        /// <summary>
        /// Both properties live in byte 0 of this one-byte encoding; an unknown name gives an empty
        /// list.
        /// </summary>
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            List<int> result = new List<int>();
            if (propertyName == nameof(RefreshRate))
            {
                result.Add(0);
            }
            else if (propertyName == nameof(Aspect))
            {
                result.Add(0);
            }

            return result;
        }

        /// <summary>
        /// The bits of the two properties cannot be split at byte level, so either name returns the
        /// whole encoded byte.
        /// </summary>
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            List<byte> result = new List<byte>();
            if (propertyName == nameof(RefreshRate))
            {
                result.Add(ToByte());
            }
            else if (propertyName == nameof(Aspect))
            {
                result.Add(ToByte());
            }

            return result;
        }
    }
}
