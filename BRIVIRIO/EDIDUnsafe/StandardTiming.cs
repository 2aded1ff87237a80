/*
 * Converts a two-byte display timing entry: the first byte holds the horizontal pixel count
 * divided by 8 minus 31, and the second holds an ImageAspectRatio byte. The pair 0x01, 0x01 marks
 * an unused entry; Create turns it into Empty, and ToBytes writes it whenever IsUsed is false.
 * Validation combines the pixel check with ImageAspectRatio.ValidateValid. The position and bytes
 * lookups map the pixel count to byte 0 and the ratio to byte 1.
 */
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// 標準ディスプレイ設定
    /// </summary>
    public class StandardTiming : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties
    {
        /// <summary>
        /// 使用しているかの取得
        /// </summary>
        public bool IsUsed { get; private set; }

        /// <summary>
        /// 水平方向有効ピクセル数
        /// </summary>
        public int HorizontalActivePixel { get; private set; }

        /// <summary>
        /// 画像アスペクト比(%表示)
        /// </summary>
        public ImageAspectRatio ImageAspectRatio { get; private set; }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="isUsed">使用しているか</param>
        /// <param name="horizontalActivePixel">水平方向有効ピクセル数</param>
        /// <param name="imageAspectRatio">画像アスペクト比</param>
        public StandardTiming(bool isUsed, int horizontalActivePixel, ImageAspectRatio imageAspectRatio)
        {
            IsUsed = isUsed;
            HorizontalActivePixel = horizontalActivePixel;
            ImageAspectRatio = imageAspectRatio;
        }

        /// <summary>
        /// バイト配列に変換
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> bytes = new List<byte>();
            if (IsUsed)
            {
                // For example, 1920 / 8 - 31 = 209 (0xD1); the first byte of BitConverter's output
                // is the low byte on little-endian platforms.
                bytes.Add(BitConverter.GetBytes(HorizontalActivePixel / 8 - 31).First());
                bytes.Add(ImageAspectRatio.ToByte());
            }
            else
            {
                // An unused entry writes the marker pair whatever the pixel and ratio values are.
                bytes.Add(1);
                bytes.Add(1);
            }

            return bytes.ToArray();
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="bytes">バイト配列</param>
        public static StandardTiming Create(byte[] bytes)
        {
            // The marker is checked before decoding, so bytes 1, 1 never become a used timing of
            // 256 pixels; at least two bytes are read.
            if (bytes[0] == 1 && bytes[1] == 1)
            {
                return Empty;
            }

            // This is the inverse of ToBytes: 0xD1 = 209 gives (209 + 31) * 8 = 1920.
            int horizontalPixel = (bytes[0] + 31) * 8;
            ImageAspectRatio imageAspectRatio = ImageAspectRatio.Create(bytes[1]);
            return new StandardTiming(true, horizontalPixel, imageAspectRatio);
        }

        /// <summary>
        /// 空
        /// </summary>
        public static StandardTiming Empty
        {
            get
            {
                // Empty is unused, with 480 pixels and the empty ratio (4:3 at 60 Hz); ToBytes
                // still writes only the marker for it.
                return new StandardTiming(false, 8 * 60, ImageAspectRatio.Empty);
            }
        }

        /// <summary>
        /// 水平方向のアクティブピクセル数の検証
        /// </summary>
        private bool ValidateHorizontaActivePixel()
        {
            // The count is stored divided by 8, so it must be a multiple of 8 to survive a round
            // trip.
            if (HorizontalActivePixel % 8 != 0)
            {
                return false;
            }

            // 256 = (1 + 31) * 8 and 2288 = (255 + 31) * 8, which are the results of stored bytes
            // 1 through 255.
            if (HorizontalActivePixel < 256)
            {
                return false;
            }

            if (2288 < HorizontalActivePixel)
            {
                return false;
            }

            return true;
        }

        public bool ValidateValid()
        {
            if (!ValidateHorizontaActivePixel())
            {
                return false;
            }

            if (!ImageAspectRatio.ValidateValid())
            {
                return false;
            }

            return true;
        }

        public IEnumerable<string> IllegalProperties()
        {
            List<string> list = new List<string>();
            if (!ValidateHorizontaActivePixel())
            {
                list.Add(nameof(HorizontalActivePixel));
            }

            if (!ImageAspectRatio.ValidateValid())
            {
                list.Add(nameof(ImageAspectRatio));
            }

            return list;
        }

        /// <summary>
        /// The ratio's refresh rate also lives in byte 1, packed with the aspect bits.
        /// </summary>
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            List<int> result = new List<int>();
            if (propertyName == nameof(HorizontalActivePixel))
            {
                result.Add(0);
            }
            else if (propertyName == nameof(ImageAspectRatio))
            {
                result.Add(1);
            }

            return result;
        }

        /// <summary>
        /// The pixel branch slices ToBytes, which yields the marker byte 1 when IsUsed is false;
        /// the ratio branch always encodes the ratio directly.
        /// </summary>
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            List<byte> result = new List<byte>();
            if (propertyName == nameof(HorizontalActivePixel))
            {
                result.AddRange(ToBytes().Take(1));
            }
            else if (propertyName == nameof(ImageAspectRatio))
            {
                result.Add(ImageAspectRatio.ToByte());
            }

            return result;
        }
    }
}
