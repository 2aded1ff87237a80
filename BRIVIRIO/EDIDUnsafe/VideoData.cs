/*
 * Represents one Short Video Descriptor byte: a VIC number plus an optional native flag in bit 7.
 * Create decides from the byte's value whether bit 7 is a native flag or part of the VIC, and
 * ToBytes reverses that choice through IsUsedNative. VICs up to 64 carry the flag, and larger ones
 * are written as a plain byte.
 */
using BRIVIRIO.EDIDUnsafe.Interface;

namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// Short Video Data 1バイトを表現するクラス
    /// Data Block内部に記述。
    /// </summary>
    public class VideoData : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties, IEdidBlockItemDescriptor
    {
        /// <summary>
        /// Format Index Number / VIC Number
        /// </summary>
        public int VideoIdentificationCode { get; private set; }
        /// <summary>
        /// NativeビットをON/OFFの指定ができるかどうか
        /// </summary>
        public bool Native { get; private set; }

        /// <summary>
        /// VideoIdentificationCodeの値2^7を使っていないかどうか
        /// 101-127 / 229-255は使われていない。
        /// </summary>
        public bool IsUsedNative
        {
            get => VideoIdentificationCode <= 64;
        }

        public VideoData(
            int videoIdentificationCode,
            bool native = false)
        {
            VideoIdentificationCode = videoIdentificationCode;
            Native = native;
        }

        /// <summary>
        /// Only values below 65 or from 128 to 192 treat bit 7 as the native flag. For example,
        /// 0x90 (144) has bit 7 set and becomes VIC 16 with native true, and 70 or 200 are kept
        /// whole as the VIC. A value below 65 never has bit 7 set, so it always becomes non-native.
        /// </summary>
        public static object Create(params byte[] values)
        {
            var videoData = values[0];
            var intVideoData = (int)videoData;

            // VIC Numberを定めていない部分はNativeビットを使ったフォーマットであることが確定
            if (intVideoData < 65 || (127 < intVideoData && intVideoData < 193))
            {
                // NativeビットだけONになる設定があるかどうか
                if ((intVideoData & 0b10000000) != 0)
                {
                    return new VideoData(videoData - 128, true);
                }
                return new VideoData(videoData, false);
            }
            return new VideoData(videoData);
        }

        public static VideoData Empty
        {
            get => new VideoData(1, false);
        }

        /// <summary>
        /// For VIC 64 or less, the native bit is written before seven VIC digits, so VIC 16 with
        /// native true gives "10010000", or 144. Otherwise the first byte of the int is written.
        /// </summary>
        public byte[] ToBytes()
        {
            var bytes = new List<byte>();
            if (IsUsedNative)
            {
                var binary = (Native ? "1" : "0") + Convert.ToString(this.VideoIdentificationCode, 2).PadLeft(7, '0');
                bytes.Add(BitConverter.GetBytes(Convert.ToInt32(binary, 2)).First());
            }
            else
            {
                bytes.Add(BitConverter.GetBytes(this.VideoIdentificationCode).First());
            }
            return bytes.ToArray();
        }

        public bool ValidateValid()
        {
            // Accepts VICs from 0 through 255 inclusive.
            if(this.VideoIdentificationCode < 0) { return false; }
            if(255 < this.VideoIdentificationCode) { return false; }
            return true;
        }

        public IEnumerable<string> IllegalProperties()
        {
            var list = new List<string>();
            if (!ValidateValid()) { list.Add("VideoIdentificationCode"); }
            return list;
        }

        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            var list = new List<int>();
            if (propertyName == "VideoIdentificationCode") { list.Add(0); }
            return list;
        }

        /// <summary>
        /// Ignores the name and returns the whole single byte, since VideoIdentificationCode is the
        /// only property and sits at position 0.
        /// </summary>
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            return this.ToBytes();
        }
    }
}
