/*
 * Converts one three-byte audio entry to and from an AudioData object that holds a type, a group
 * of sampling rates, a channel count and a format-dependent value. Create settles the type first
 * from the first and third bytes, and each later reader takes that type, because the same bits
 * carry different fields for different types. ToBytes runs the inverse through GetByte1, GetByte2
 * and GetByte3, which each fill an array of "0"/"1" strings and parse it into one byte.
 * ValidateValid checks the type, then the channel range, then the value against a per-type
 * maximum. IllegalProperties and the byte-position methods map the failing fields back to indices
 * 0 and 2 of the three-byte output. AudioDataType numbers every type in one sequence across tag
 * codes and extension codes, and ToDisplayText gives each one a label.
 */
using BRIVIRIO.EDIDUnsafe.Interface;

namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// 音频数据块
    /// </summary>
    public partial class AudioData : IBytesConvertible
    {
        /// <summary>
        /// 音频数据类型
        /// </summary>
        public AudioDataType Type { get; private set; }
        /// <summary>
        /// 支持的采样频率
        /// </summary>
        public SamplingRateGroup SamplingRates { get; private set; }
        /// <summary>
        /// 最大通道数量
        /// </summary>
        public int MaxNumberOfChannels { get; private set; }
        /// <summary>
        /// 音频格式专属值
        /// </summary>
        public int AudioFormatCodeDependentValue { get; private set; }

        /// <summary>
        /// 实例化音频数据
        /// </summary>
        /// <param name="type">音频数据类型</param>
        /// <param name="samplingRates">支持的采样频率</param>
        /// <param name="maxNumberOfChannels">最大通道数量</param>
        /// <param name="audioFormatCodeDependentValue">音频格式专属值</param>
        public AudioData(
            AudioDataType type,
            SamplingRateGroup samplingRates,
            int maxNumberOfChannels,
            int audioFormatCodeDependentValue)
        {
            // The constructor stores its arguments without checks, so an out-of-range channel
            // count or value is only reported later by ValidateValid or IllegalProperties, and
            // ToBytes can still be called on such an instance.
            Type = type;
            SamplingRates = samplingRates;
            MaxNumberOfChannels = maxNumberOfChannels;
            AudioFormatCodeDependentValue = audioFormatCodeDependentValue;
        }

        /// <summary>
        /// 空的音频数据
        /// </summary>
        public static AudioData Empty
        {
            // A new instance is built on every read, so changes a caller makes to one result's
            // rate group cannot reach another read. ToBytes on it gives 0x09, 0x01, 0x01: tag 1
            // with channel bits 001, bit 0 for 32 kHz, and bit 0 for the L_PCM value of 1.
            get
            {
                var samplingRate = new SamplingRateGroup(new List<SamplingRate>(){ SamplingRate.Frequency32_kHz });
                // These values pass every check in ValidateValid: L_PCM is defined, 2 lies in
                // 1..8, and 1 lies in 0..7.
                return new AudioData(AudioDataType.L_PCM, samplingRate, 2, 1);
            }
        }

        /// <summary>
        /// Parses one three-byte entry; bytes must hold at least three elements or indexing throws,
        /// and extra bytes are ignored.
        /// </summary>
        public static object Create(params byte[] bytes)
        {
            // The type comes first because every later field depends on it; byte 3 is read here as
            // well since tag values of 15 hand the type over to the extension code in bits 7..3 of
            // byte 3.
            var audioDataType = GetAudioDataType(bytes[0], bytes[2]);
            // Channel count may take bit 7 of byte 2, so byte 2 is passed alongside the header.
            var MaxNumberOfChannels = GetMaxNumberOfChannels(audioDataType, bytes[0], bytes[1]);
            // The type decides whether bit 7 of the second byte is read as a rate or, for
            // L_PCM_3D_Audio, left to the channel count that was already taken from it.
            var SamplingRates = GetSamplingRates(audioDataType, bytes[1]);
            // The same third byte that may hold the extension code is read again here; for the
            // extended types only its low three bits feed the value, so the two reads do not
            // overlap.
            var AudioFormatCodeDependentValue = GetAudioFormatCodeDependentValue(audioDataType, bytes[2]);

            // The result is declared as object but is always an AudioData, so callers cast it. No
            // validation runs here, so a type built from an unknown extension code still yields an
            // instance that only ValidateValid rejects.
            return new AudioData(audioDataType, SamplingRates, MaxNumberOfChannels, AudioFormatCodeDependentValue);
        }

        /// <summary>
        /// 格式化为字节
        /// </summary>
        /// <returns>字节数组</returns>
        public byte[] ToBytes()
        {
            // Byte order is header, sampling rates, then the format-specific byte, matching the
            // indices read in Create.
            return new byte[] { GetByte1(), GetByte2(), GetByte3() };
        }

        /// <summary>
        /// 获取第一个字节
        /// </summary>
        /// <returns></returns>
        private byte GetByte1()
        {
            // Bits are built as characters where index 0 is bit 0; the array is reversed before
            // parsing so index 7 becomes the leading character.
            string[] binaryStrings = Enumerable.Repeat("0", 8).ToArray();
            // binaryString carries only the five tag characters, and channelBits carries either
            // three or five channel characters, depending on the branch.
            string binaryString = string.Empty, channelBits = string.Empty;

            // A Type outside the enum matches no case, so every character stays "0" and the header
            // byte comes out as 0.
            switch (Type)
            {
                // The tag is at most 14 here (01110), so bit 7 of the header is always 0 for these
                // types.
                case AudioDataType.L_PCM:
                case AudioDataType.AC_3:
                case AudioDataType.MPEG1:
                case AudioDataType.MP3:
                case AudioDataType.MPEG2:
                case AudioDataType.AAC_LC:
                case AudioDataType.DTS:
                case AudioDataType.ATRAC:
                case AudioDataType.OneBitAudio:
                case AudioDataType.EnhancedAC3:
                case AudioDataType.DTS_HD:
                case AudioDataType.MAT:
                case AudioDataType.DST:
                case AudioDataType.WMAPro:
                    // The tag code is the enum value plus one, so L_PCM (0) writes tag 1 and
                    // WMAPro (13) writes tag 14, in bits 7..3.
                    binaryString = Convert.ToString((int)Type + 1, 2).PadLeft(5, '0');
                    // Character 0 of the padded tag is its most significant digit and goes to bit
                    // 7. For tag 14 (01110), bits 7..3 become 0, 1, 1, 1, 0.
                    binaryStrings[7] = binaryString.Substring(0, 1);
                    binaryStrings[6] = binaryString.Substring(1, 1);
                    binaryStrings[5] = binaryString.Substring(2, 1);
                    binaryStrings[4] = binaryString.Substring(3, 1);
                    binaryStrings[3] = binaryString.Substring(4, 1);

                    // Channels are stored minus one in three bits, so 2 channels writes 001 and 8
                    // channels writes 111; ValidateMaxNumberOfChannels keeps the count within 1..8
                    // for these types.
                    channelBits = Convert.ToString(MaxNumberOfChannels - 1, 2).PadLeft(3, '0');
                    // Character 0 of channelBits is the high bit and lands in bit 2, so the three
                    // channel bits keep their order in bits 2..0.
                    binaryStrings[2] = channelBits.Substring(0, 1);
                    binaryStrings[1] = channelBits.Substring(1, 1);
                    binaryStrings[0] = channelBits.Substring(2, 1);

                    break;
                // The extended types keep the same three-bit channel field as the tag types. Their
                // real type is added only by GetByte3.
                case AudioDataType.MPEG4_HE_AAC:
                case AudioDataType.MPEG4_HE_AAC_v2:
                case AudioDataType.MPEG4_AAC_LC:
                case AudioDataType.DRA:
                case AudioDataType.MPEG4_HE_AACAndMPEGSurround:
                case AudioDataType.MPEG4_AAC_LCAndMPEGSurround:
                    // Extended types write tag 15 (01111); bit 7 stays 0 and the real type travels
                    // in byte 3.
                    binaryStrings[6] = "1";
                    binaryStrings[5] = "1";
                    binaryStrings[4] = "1";
                    binaryStrings[3] = "1";

                    // For example, 6 channels gives 101 here, and together with tag 15 the header
                    // is 0x7D.
                    channelBits = Convert.ToString(MaxNumberOfChannels - 1, 2).PadLeft(3, '0');
                    binaryStrings[2] = channelBits.Substring(0, 1);
                    binaryStrings[1] = channelBits.Substring(1, 1);
                    binaryStrings[0] = channelBits.Substring(2, 1);
                    break;
                // For both types the header is 0x78 whatever MaxNumberOfChannels holds, because
                // only bits 6..3 are set.
                case AudioDataType.MPEG_H_3D_Audio:
                case AudioDataType.AC4:
                    // These types keep channel bits at zero because parsing always reports one
                    // channel for them.
                    binaryStrings[6] = "1";
                    binaryStrings[5] = "1";
                    binaryStrings[4] = "1";
                    binaryStrings[3] = "1";
                    break;
                // For example, 10 channels gives 9 = 01001: bit 7 of the header becomes 1, bits
                // 2..0 become 001, and the header is 0xF9, while GetByte2 receives the leading 0.
                case AudioDataType.L_PCM_3D_Audio:
                    binaryStrings[6] = "1";
                    binaryStrings[5] = "1";
                    binaryStrings[4] = "1";
                    binaryStrings[3] = "1";

                    // L_PCM_3D_Audio uses five channel bits: the top one goes to byte 2 bit 7, the
                    // next to header bit 7, and the lower three to bits 2..0; 32 channels gives
                    // 11111.
                    channelBits = Convert.ToString(MaxNumberOfChannels - 1, 2).PadLeft(5, '0');
                    // Character 0 of channelBits is skipped here because GetByte2 writes it.
                    binaryStrings[7] = channelBits.Substring(1, 1);
                    binaryStrings[2] = channelBits.Substring(2, 1);
                    binaryStrings[1] = channelBits.Substring(3, 1);
                    binaryStrings[0] = channelBits.Substring(4, 1);
                    break;
                // Reserved writes the same header shape as the extended types. GetByte3 then
                // writes extension code 14, which GetAudioDataType turns back into 23 through its
                // plus-nine branch.
                case AudioDataType.Reserved:
                    binaryStrings[6] = "1";
                    binaryStrings[5] = "1";
                    binaryStrings[4] = "1";
                    binaryStrings[3] = "1";

                    channelBits = Convert.ToString(MaxNumberOfChannels - 1, 2).PadLeft(3, '0');
                    binaryStrings[2] = channelBits.Substring(0, 1);
                    binaryStrings[1] = channelBits.Substring(1, 1);
                    binaryStrings[0] = channelBits.Substring(2, 1);
                    break;
            }

            // BitConverter returns little-endian bytes on the usual platforms, so First() yields
            // the low byte holding the eight bits.
            return BitConverter.GetBytes(Convert.ToInt64(string.Join("", binaryStrings.Reverse()), 2)).First();
        }

        /// <summary>
        /// 获取第二个字节
        /// </summary>
        /// <returns></returns>
        private byte GetByte2()
        {
            // Index n of this array becomes bit n of the byte after the reversal at the end.
            string[] binaryStrings = Enumerable.Repeat("0", 8).ToArray();
            string channelBits;

            // A Type outside the enum matches no case and gives a rate byte of 0, even when the
            // group holds rates.
            switch (Type)
            {
                case AudioDataType.L_PCM:
                case AudioDataType.AC_3:
                case AudioDataType.MPEG1:
                case AudioDataType.MP3:
                case AudioDataType.MPEG2:
                case AudioDataType.AAC_LC:
                case AudioDataType.DTS:
                case AudioDataType.ATRAC:
                case AudioDataType.OneBitAudio:
                case AudioDataType.EnhancedAC3:
                case AudioDataType.DTS_HD:
                case AudioDataType.MAT:
                case AudioDataType.DST:
                case AudioDataType.WMAPro:
                // DRA and MPEG_H_3D_Audio are grouped with the tag types, so they write all seven
                // rates, unlike the other extended types below.
                case AudioDataType.DRA:
                case AudioDataType.MPEG_H_3D_Audio:
                    // Each listed rate sets one bit at the index equal to its position; bit 7 is
                    // never set for these types.
                    foreach (var rate in SamplingRates)
                    {
                        // Rates that no case names are skipped. A rate listed twice only sets the
                        // same bit again, so 32, 48 and 48 kHz give 0x05.
                        switch (rate)
                        {
                            case SamplingRate.Frequency32_kHz:
                                binaryStrings[0] = "1";
                                break;
                            case SamplingRate.Frequency44_1kHz:
                                binaryStrings[1] = "1";
                                break;
                            case SamplingRate.Frequency48_kHz:
                                binaryStrings[2] = "1";
                                break;
                            case SamplingRate.Frequency88_2kHz:
                                binaryStrings[3] = "1";
                                break;
                            case SamplingRate.Frequency96_kHz:
                                binaryStrings[4] = "1";
                                break;
                            case SamplingRate.Frequency176_4kHz:
                                binaryStrings[5] = "1";
                                break;
                            case SamplingRate.Frequency192kHz:
                                binaryStrings[6] = "1";
                                break;
                        }
                    }
                    break;
                // Rates these types cannot express are still read back by GetSamplingRates if a
                // stored byte already has those bits set.
                case AudioDataType.MPEG4_HE_AAC:
                case AudioDataType.MPEG4_HE_AAC_v2:
                case AudioDataType.MPEG4_AAC_LC:
                case AudioDataType.MPEG4_HE_AACAndMPEGSurround:
                case AudioDataType.MPEG4_AAC_LCAndMPEGSurround:
                    // These types can only express rates up to 96 kHz; 176.4 and 192 kHz in the
                    // group are dropped on write.
                    foreach (var rate in SamplingRates)
                    {
                        switch (rate)
                        {
                            case SamplingRate.Frequency32_kHz:
                                binaryStrings[0] = "1";
                                break;
                            case SamplingRate.Frequency44_1kHz:
                                binaryStrings[1] = "1";
                                break;
                            case SamplingRate.Frequency48_kHz:
                                binaryStrings[2] = "1";
                                break;
                            case SamplingRate.Frequency88_2kHz:
                                binaryStrings[3] = "1";
                                break;
                            case SamplingRate.Frequency96_kHz:
                                binaryStrings[4] = "1";
                                break;
                        }
                    }
                    break;
                case AudioDataType.AC4:
                    // AC4 omits 88.2 and 176.4 kHz, leaving bits 3 and 5 clear.
                    foreach (var rate in SamplingRates)
                    {
                        switch (rate)
                        {
                            case SamplingRate.Frequency32_kHz:
                                binaryStrings[0] = "1";
                                break;
                            case SamplingRate.Frequency44_1kHz:
                                binaryStrings[1] = "1";
                                break;
                            case SamplingRate.Frequency48_kHz:
                                binaryStrings[2] = "1";
                                break;
                            case SamplingRate.Frequency96_kHz:
                                binaryStrings[4] = "1";
                                break;
                            case SamplingRate.Frequency192kHz:
                                binaryStrings[6] = "1";
                                break;
                        }
                    }
                    break;
                // For example, 17 channels gives 16 = 10000, so bit 7 is set here while the header
                // keeps 000 in bits 2..0. With only 48 kHz listed, this byte is 0x84.
                case AudioDataType.L_PCM_3D_Audio:
                    // Bit 7 of byte 2 carries the highest channel bit for L_PCM_3D_Audio, so it
                    // must match GetMaxNumberOfChannels.
                    channelBits = Convert.ToString(MaxNumberOfChannels - 1, 2).PadLeft(5, '0');
                    binaryStrings[7] = channelBits.Substring(0, 1);

                    foreach (var rate in SamplingRates)
                    {
                        switch (rate)
                        {
                            case SamplingRate.Frequency32_kHz:
                                binaryStrings[0] = "1";
                                break;
                            case SamplingRate.Frequency44_1kHz:
                                binaryStrings[1] = "1";
                                break;
                            case SamplingRate.Frequency48_kHz:
                                binaryStrings[2] = "1";
                                break;
                            case SamplingRate.Frequency88_2kHz:
                                binaryStrings[3] = "1";
                                break;
                            case SamplingRate.Frequency96_kHz:
                                binaryStrings[4] = "1";
                                break;
                            case SamplingRate.Frequency176_4kHz:
                                binaryStrings[5] = "1";
                                break;
                            case SamplingRate.Frequency192kHz:
                                binaryStrings[6] = "1";
                                break;
                        }
                    }
                    break;
                // Reserved writes the full seven-rate mapping, like the tag types.
                case AudioDataType.Reserved:
                    foreach (var rate in SamplingRates)
                    {
                        switch (rate)
                        {
                            case SamplingRate.Frequency32_kHz:
                                binaryStrings[0] = "1";
                                break;
                            case SamplingRate.Frequency44_1kHz:
                                binaryStrings[1] = "1";
                                break;
                            case SamplingRate.Frequency48_kHz:
                                binaryStrings[2] = "1";
                                break;
                            case SamplingRate.Frequency88_2kHz:
                                binaryStrings[3] = "1";
                                break;
                            case SamplingRate.Frequency96_kHz:
                                binaryStrings[4] = "1";
                                break;
                            case SamplingRate.Frequency176_4kHz:
                                binaryStrings[5] = "1";
                                break;
                            case SamplingRate.Frequency192kHz:
                                binaryStrings[6] = "1";
                                break;
                        }
                    }
                    break;
            }

            // The joined string is at most 255 in value, so the low byte returned by BitConverter
            // holds all eight bits.
            return BitConverter.GetBytes(Convert.ToInt64(string.Join("", binaryStrings.Reverse()), 2)).First();
        }

        /// <summary>
        /// 获取第三个字节
        /// </summary>
        /// <returns></returns>
        private byte GetByte3()
        {
            string[] binaryStrings = Enumerable.Repeat("0", 8).ToArray();
            string binaryString = string.Empty;

            // A Type outside the enum matches no case, so this byte is 0 and no extension code is
            // written.
            switch (Type)
            {
                // Value bits 2..0 map one to one onto byte bits 2..0; for example, 5 gives 0x05.
                // Higher value bits are not written.
                case AudioDataType.L_PCM:
                    if ((AudioFormatCodeDependentValue & 0b100) != 0)
                    {
                        binaryStrings[2] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b010) != 0)
                    {
                        binaryStrings[1] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b001) != 0)
                    {
                        binaryStrings[0] = "1";
                    }
                    break;
                case AudioDataType.AC_3:
                case AudioDataType.MPEG1:
                case AudioDataType.MP3:
                case AudioDataType.MPEG2:
                case AudioDataType.AAC_LC:
                case AudioDataType.DTS:
                case AudioDataType.ATRAC:
                    // The stored value is the raw byte times eight, so dividing restores it; for
                    // example 1024 writes byte 128.
                    int byte3Value = AudioFormatCodeDependentValue / 8;
                    // Integer division drops the low three bits, so 1030 writes 128 and reads back
                    // as 1024. Only the low eight bits of the quotient are tested below.
                    if ((byte3Value & 0b10000000) != 0)
                    {
                        binaryStrings[7] = "1";
                    }
                    if ((byte3Value & 0b01000000) != 0)
                    {
                        binaryStrings[6] = "1";
                    }
                    if ((byte3Value & 0b00100000) != 0)
                    {
                        binaryStrings[5] = "1";
                    }
                    if ((byte3Value & 0b00010000) != 0)
                    {
                        binaryStrings[4] = "1";
                    }
                    if ((byte3Value & 0b00001000) != 0)
                    {
                        binaryStrings[3] = "1";
                    }
                    if ((byte3Value & 0b00000100) != 0)
                    {
                        binaryStrings[2] = "1";
                    }
                    if ((byte3Value & 0b00000010) != 0)
                    {
                        binaryStrings[1] = "1";
                    }
                    if ((byte3Value & 0b00000001) != 0)
                    {
                        binaryStrings[0] = "1";
                    }
                    break;
                // These types store the value unscaled, so 0xA5 writes 0xA5. Value bits above bit
                // 7 are not tested.
                case AudioDataType.OneBitAudio:
                case AudioDataType.EnhancedAC3:
                case AudioDataType.DTS_HD:
                case AudioDataType.MAT:
                case AudioDataType.DST:
                    if ((AudioFormatCodeDependentValue & 0b10000000) != 0)
                    {
                        binaryStrings[7] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b01000000) != 0)
                    {
                        binaryStrings[6] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b00100000) != 0)
                    {
                        binaryStrings[5] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b00010000) != 0)
                    {
                        binaryStrings[4] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b00001000) != 0)
                    {
                        binaryStrings[3] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b00000100) != 0)
                    {
                        binaryStrings[2] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b00000010) != 0)
                    {
                        binaryStrings[1] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b00000001) != 0)
                    {
                        binaryStrings[0] = "1";
                    }
                    break;
                // WMAPro stores three bits unscaled, matching the three-bit read in
                // GetAudioFormatCodeDependentValue.
                case AudioDataType.WMAPro:
                    if ((AudioFormatCodeDependentValue & 0b100) != 0)
                    {
                        binaryStrings[2] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b010) != 0)
                    {
                        binaryStrings[1] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b001) != 0)
                    {
                        binaryStrings[0] = "1";
                    }
                    break;
                case AudioDataType.MPEG4_HE_AAC:
                case AudioDataType.MPEG4_HE_AAC_v2:
                case AudioDataType.MPEG4_AAC_LC:
                    // The extension code is the enum value minus 10 here, so MPEG4_HE_AAC (14)
                    // writes 4 in bits 7..3.
                    binaryString = Convert.ToString((int)(Type) - 10, 2).PadLeft(5, '0');
                    // For example, MPEG4_HE_AAC with value 3 writes 00100 in bits 7..3 and 110 in
                    // bits 2..0, giving 0x26, with bit 0 left clear.
                    binaryStrings[7] = binaryString.Substring(0, 1);
                    binaryStrings[6] = binaryString.Substring(1, 1);
                    binaryStrings[5] = binaryString.Substring(2, 1);
                    binaryStrings[4] = binaryString.Substring(3, 1);
                    binaryStrings[3] = binaryString.Substring(4, 1);

                    // Only bits 2 and 1 are written for these types, from the two-bit value 0..3 that
                    // GetAudioFormatCodeDependentValue reads.
                    if ((AudioFormatCodeDependentValue & 0b10) != 0)
                    {
                        binaryStrings[2] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b01) != 0)
                    {
                        binaryStrings[1] = "1";
                    }
                    break;
                case AudioDataType.DRA:
                case AudioDataType.MPEG4_HE_AACAndMPEGSurround:
                    // DRA (17) writes 7 and MPEG4_HE_AACAndMPEGSurround (18) writes 8.
                    // GetAudioDataType adds 10 to codes 4..8, so both map back to the same type.
                    binaryString = Convert.ToString((int)(Type) - 10, 2).PadLeft(5, '0');
                    binaryStrings[7] = binaryString.Substring(0, 1);
                    binaryStrings[6] = binaryString.Substring(1, 1);
                    binaryStrings[5] = binaryString.Substring(2, 1);
                    binaryStrings[4] = binaryString.Substring(3, 1);
                    binaryStrings[3] = binaryString.Substring(4, 1);

                    if ((AudioFormatCodeDependentValue & 0b100) != 0)
                    {
                        binaryStrings[2] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b010) != 0)
                    {
                        binaryStrings[1] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b001) != 0)
                    {
                        binaryStrings[0] = "1";
                    }
                    break;
                case AudioDataType.MPEG4_AAC_LCAndMPEGSurround:
                case AudioDataType.MPEG_H_3D_Audio:
                case AudioDataType.AC4:
                case AudioDataType.L_PCM_3D_Audio:
                    // From MPEG4_AAC_LCAndMPEGSurround on, the offset drops to 9 because extension
                    // code 9 has no enum value, so MPEG_H_3D_Audio (20) writes 11.
                    binaryString = Convert.ToString((int)(Type) - 9, 2).PadLeft(5, '0');
                    // MPEG4_AAC_LCAndMPEGSurround (19) writes 10, AC4 (21) writes 12 and
                    // L_PCM_3D_Audio (22) writes 13. Each maps back through extensionCode plus 9.
                    binaryStrings[7] = binaryString.Substring(0, 1);
                    binaryStrings[6] = binaryString.Substring(1, 1);
                    binaryStrings[5] = binaryString.Substring(2, 1);
                    binaryStrings[4] = binaryString.Substring(3, 1);
                    binaryStrings[3] = binaryString.Substring(4, 1);

                    if ((AudioFormatCodeDependentValue & 0b100) != 0)
                    {
                        binaryStrings[2] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b010) != 0)
                    {
                        binaryStrings[1] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b001) != 0)
                    {
                        binaryStrings[0] = "1";
                    }
                    break;
                case AudioDataType.Reserved:
                    // Reserved (23) writes extension code 14, which parses back to AC4 rather than
                    // Reserved.
                    binaryString = Convert.ToString((int)(Type) - 9, 2).PadLeft(5, '0');
                    // 23 minus 9 gives 14, so bits 7..3 are 01110 and the byte starts at 0x70
                    // before the value bits are added.
                    binaryStrings[7] = binaryString.Substring(0, 1);
                    binaryStrings[6] = binaryString.Substring(1, 1);
                    binaryStrings[5] = binaryString.Substring(2, 1);
                    binaryStrings[4] = binaryString.Substring(3, 1);
                    binaryStrings[3] = binaryString.Substring(4, 1);

                    if ((AudioFormatCodeDependentValue & 0b100) != 0)
                    {
                        binaryStrings[2] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b010) != 0)
                    {
                        binaryStrings[1] = "1";
                    }
                    if ((AudioFormatCodeDependentValue & 0b001) != 0)
                    {
                        binaryStrings[0] = "1";
                    }
                    break;
            }

            // Same conversion as in GetByte1; the eight characters never exceed 255.
            return BitConverter.GetBytes(Convert.ToInt64(string.Join("", binaryStrings.Reverse()), 2)).First();
        }
    }

    public partial class AudioData : IValidatableValid, IBytesConvertibleProperties, IEdidBlockItemDescriptor
    {
        /// <summary>
        /// 获取音频数据类型
        /// </summary>
        /// <param name="byte1"></param>
        /// <param name="byte3"></param>
        /// <returns></returns>
        private static AudioDataType GetAudioDataType(byte byte1, byte byte3)
        {
            // Tag codes 0, 1..13 and 14 are decided here from the header alone. Any larger tag
            // makes the result depend on the third byte.
            var tagCode = GetTagCode(byte1);

            // Tag 0 and the extension codes 0..3 and 9 all collapse into Reserved, so their
            // original code is lost on a round trip.
            if(tagCode == 0)
            {
                return AudioDataType.Reserved;
            }
            else if(tagCode <= 13)
            {
                // Tags 1..13 map to the enum value minus one, the inverse of GetByte1.
                return ((AudioDataType)(tagCode - 1));
            }
            else if(tagCode == 14)
            {
                return AudioDataType.WMAPro;
            }

            // Reached only for tag codes above 14. For example, a third byte of 0x26 gives
            // extension code 4 and thus MPEG4_HE_AAC.
            int extensionCode = GetExtensionCode(byte3);

            // Extension codes 0..3 have no enum value of their own, so they fall into Reserved.
            if(extensionCode <= 3)
            {
                return AudioDataType.Reserved;
            }
            else if(extensionCode == 9)
            {
                return AudioDataType.Reserved;
            }
            else if (3 < extensionCode && extensionCode <= 8)
            {
                // Codes 4..8 map to 14..18, MPEG4_HE_AAC through MPEG4_HE_AACAndMPEGSurround,
                // which GetByte3 writes back with an offset of 10.
                return ((AudioDataType)(extensionCode + 10));
            }

            // Codes 10 and above are offset by 9, so code 11 gives MPEG_H_3D_Audio and code 31
            // gives a value outside the enum, which ValidateType later rejects.
            return ((AudioDataType)(extensionCode + 9));
        }

        /// <summary>
        /// 获取音频格式编码
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        private static int GetTagCode(byte header)
        {
            // GetAudioDataType compares this result against 0, 13 and 14, and treats anything
            // larger as a tag that needs the extension code.
            return BitConverterBRIVIRIO.ExractValue(header, 1, 4);
        }

        /// <summary>
        /// 获取拓展音频格式编码
        /// </summary>
        /// <param name="lastByte"></param>
        /// <returns></returns>
        private static int GetExtensionCode(byte lastByte)
        {
            // binaryString starts as null, but string concatenation treats null as empty, so after
            // the five passes it holds exactly five characters.
            string binaryString = null;
            // Reads bits 7 down to 3, so the result ranges 0..31; a byte of 0x58 yields 01011,
            // that is 11.
            for (double power = 7; 3 <= power; power--)
            {
                // Math.Pow returns a double, and for exponents 3..7 it is exact, so the cast
                // yields the precise bit mask, from 128 down to 8.
                var result = (int)Math.Pow(2, power);

                if ((lastByte & result) != 0)
                {
                    binaryString += "1";
                }
                else
                {
                    binaryString += "0";
                }
            }

            return Convert.ToInt32(binaryString, 2);
        }

        /// <summary>
        /// 获取最大通道数量
        /// </summary>
        /// <param name="type"></param>
        /// <param name="header"></param>
        /// <param name="byte2"></param>
        /// <returns></returns>
        private static int GetMaxNumberOfChannels(AudioDataType type, byte header, byte byte2)
        {
            // A type outside the enum matches no case and keeps this 0, which
            // ValidateMaxNumberOfChannels then rejects as below 1.
            int numberOfChannels = 0;

            switch (type)
            {
                case AudioDataType.L_PCM:
                case AudioDataType.AC_3:
                case AudioDataType.MPEG1:
                case AudioDataType.MP3:
                case AudioDataType.MPEG2:
                case AudioDataType.AAC_LC:
                case AudioDataType.DTS:
                case AudioDataType.ATRAC:
                case AudioDataType.OneBitAudio:
                case AudioDataType.EnhancedAC3:
                case AudioDataType.DTS_HD:
                case AudioDataType.MAT:
                case AudioDataType.DST:
                case AudioDataType.WMAPro:
                case AudioDataType.MPEG4_HE_AAC:
                case AudioDataType.MPEG4_HE_AAC_v2:
                case AudioDataType.MPEG4_AAC_LC:
                case AudioDataType.DRA:
                case AudioDataType.MPEG4_HE_AACAndMPEGSurround:
                case AudioDataType.MPEG4_AAC_LCAndMPEGSurround:
                    // Channel field is three bits stored minus one, so results lie in 1..8.
                    numberOfChannels = BitConverterBRIVIRIO.ExractValue(header, 5, 3) + 1;
                    break;
                case AudioDataType.MPEG_H_3D_Audio:
                case AudioDataType.AC4:
                    // The header's channel bits are ignored for these two types, which fits
                    // GetByte1 leaving them at zero.
                    numberOfChannels = 1;
                    break;
                case AudioDataType.L_PCM_3D_Audio:
                    string binary = string.Empty;

                    // Five bits ordered from byte 2 bit 7 down to header bits 2..0, giving 1..32
                    // channels.
                    binary = binary + (((byte2 & 0b10000000) != 0) ? "1" : "0");
                    binary += ((header & 0b10000000) != 0) ? "1" : "0";
                    binary += ((header & 0b00000100) != 0) ? "1" : "0";
                    binary += ((header & 0b00000010) != 0) ? "1" : "0";
                    binary += ((header & 0b00000001) != 0) ? "1" : "0";

                    // For example, header 0xF9 with a second byte of 0x84 gives 1, 1, 0, 0, 1 =
                    // 25, so 26 channels.
                    numberOfChannels = Convert.ToInt32(binary
                    , 2) + 1;
                    break;
                case AudioDataType.Reserved:
                    // Reserved reads the same three-bit field that GetByte1 writes for it, so its
                    // channel count survives a round trip.
                    numberOfChannels = BitConverterBRIVIRIO.ExractValue(header, 5, 3) + 1;
                    break;
            }

            return numberOfChannels;
        }

        /// <summary>
        /// 获取支持的采样频率
        /// </summary>
        /// <param name="type"></param>
        /// <param name="bytes2"></param>
        /// <returns></returns>
        private static SamplingRateGroup GetSamplingRates(AudioDataType type, byte bytes2)
        {
            // A second byte of 0 yields an empty list, so the group then holds no rates.
            var rates = new List<SamplingRate>();

            // Every set bit becomes a rate whose enum value equals the bit index, including bit 7,
            // which GetByte2 never writes back; for L_PCM_3D_Audio bit 7 is a channel bit.
            for (double power = type == AudioDataType.L_PCM_3D_Audio ? 6 : 7; 0 <= power; power--)
            {
                var result = (int)Math.Pow(2, power);

                if ((bytes2 & result) != 0)
                {
                    // Bits are visited from high to low, so the list is ordered by descending bit
                    // index. For example, 0x15 adds the rates for bits 4, 2 and 0 in that order.
                    rates.Add((SamplingRate)(int)power);
                }
            }

            // The list is wrapped in a new SamplingRateGroup on each call, so nothing is shared
            // with the byte array.
            return new SamplingRateGroup(rates);
        }

        /// <summary>
        /// 获取音频格式专属值
        /// </summary>
        /// <param name="type"></param>
        /// <param name="lastByte"></param>
        /// <returns></returns>
        private static int GetAudioFormatCodeDependentValue(AudioDataType type, byte lastByte)
        {
            // Every branch below, the default included, appends characters, so Convert.ToInt32
            // never receives an empty string.
            string binaryString = string.Empty;

            switch (type)
            {
                case AudioDataType.L_PCM:
                    // Bits are read from bit 2 down, so the first character is the most
                    // significant; a third byte of 0x07 gives 7.
                    for (double power = 2; 0 <= power; power--)
                    {
                        var result = (int)Math.Pow(2, power);

                        if ((lastByte & result) != 0)
                        {
                            binaryString += "1";
                        }
                        else
                        {
                            binaryString += "0";
                        }
                    }
                    break;
                case AudioDataType.AC_3:
                case AudioDataType.MPEG1:
                case AudioDataType.MP3:
                case AudioDataType.MPEG2:
                case AudioDataType.AAC_LC:
                case AudioDataType.DTS:
                case AudioDataType.ATRAC:
                    for (double power = 7; 0 <= power; power--)
                    {
                        var result = (int)Math.Pow(2, power);

                        if ((lastByte & result) != 0)
                        {
                            binaryString += "1";
                        }
                        else
                        {
                            binaryString += "0";
                        }
                    }

                    // These types keep the raw byte scaled by eight, so 0..255 becomes 0..2040 and
                    // GetMaxumumFromType allows exactly that range.
                    return Convert.ToInt32(binaryString, 2) * 8;
                case AudioDataType.OneBitAudio:
                case AudioDataType.EnhancedAC3:
                case AudioDataType.DTS_HD:
                case AudioDataType.MAT:
                case AudioDataType.DST:
                    // These types read the whole byte unscaled, so the result lies in 0..255,
                    // matching the 255 limit in GetMaxumumFromType.
                    for (double power = 7; 0 <= power; power--)
                    {
                        var result = (int)Math.Pow(2, power);

                        if ((lastByte & result) != 0)
                        {
                            binaryString += "1";
                        }
                        else
                        {
                            binaryString += "0";
                        }
                    }
                    break;
                case AudioDataType.WMAPro:
                    // WMAPro reads the same three low bits that GetByte3 writes for it.
                    for (double power = 2; 0 <= power; power--)
                    {
                        var result = (int)Math.Pow(2, power);

                        if ((lastByte & result) != 0)
                        {
                            binaryString += "1";
                        }
                        else
                        {
                            binaryString += "0";
                        }
                    }
                    break;
                case AudioDataType.MPEG4_HE_AAC:
                case AudioDataType.MPEG4_HE_AAC_v2:
                case AudioDataType.MPEG4_AAC_LC:
                    // Only bits 2 and 1 are read, so the result is 0..3 and bit 0 is ignored.
                    for (double power = 2; 1 <= power; power--)
                    {
                        var result = (int)Math.Pow(2, power);

                        if ((lastByte & result) != 0)
                        {
                            binaryString += "1";
                        }
                        else
                        {
                            binaryString += "0";
                        }
                    }
                    break;
                case AudioDataType.DRA:
                case AudioDataType.MPEG4_HE_AACAndMPEGSurround:
                case AudioDataType.MPEG4_AAC_LCAndMPEGSurround:
                case AudioDataType.MPEG_H_3D_Audio:
                case AudioDataType.AC4:
                case AudioDataType.L_PCM_3D_Audio:
                    // These six types share the three-bit read; for example, a third byte of 0x05
                    // gives 5 and leaves the extension code in bits 7..3 out of the value.
                    for (double power = 2; 0 <= power; power--)
                    {
                        var result = (int)Math.Pow(2, power);

                        if ((lastByte & result) != 0)
                        {
                            binaryString += "1";
                        }
                        else
                        {
                            binaryString += "0";
                        }
                    }
                    break;
                // Reserved reads three bits, although GetMaxumumFromType lets its stored value
                // rise to 2040.
                case AudioDataType.Reserved:
                    for (double power = 2; 0 <= power; power--)
                    {
                        var result = (int)Math.Pow(2, power);

                        if ((lastByte & result) != 0)
                        {
                            binaryString += "1";
                        }
                        else
                        {
                            binaryString += "0";
                        }
                    }
                    break;
                // Types outside the enum read the full byte unscaled. A third byte of 0xFF, which
                // also gives extension code 31, yields 255 here.
                default:
                    for (double power = 7; 0 <= power; power--)
                    {
                        var result = (int)Math.Pow(2, power);

                        if ((lastByte & result) != 0)
                        {
                            binaryString += "1";
                        }
                        else
                        {
                            binaryString += "0";
                        }
                    }
                    break;
            }


            // Reached by every branch except the scaled one, which returned earlier.
            return Convert.ToInt32(binaryString, 2);
        }

        /// <summary>
        /// Checks run in order type, channels, value and stop at the first failure.
        /// </summary>
        public bool ValidateValid()
        {
            // For example, a type built from extension code 31 fails here, before its channel
            // count of 0 is ever checked.
            if (!ValidateType())
            {
                return false;
            }

            if (!ValidateMaxNumberOfChannels())
            {
                return false;
            }

            if (!ValidateDependentValue())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The AudioCodeF aliases share the values of the named members, so they add no values that
        /// this check accepts.
        /// </summary>
        private bool ValidateType()
        {
            // Catches enum values produced from extension codes above the defined range.
            if (!Enum.IsDefined(typeof(AudioDataType), Type))
            {
                return false;
            }

            return true;
        }

        private bool ValidateMaxNumberOfChannels()
        {
            // Zero and negative counts are rejected; zero is what GetMaxNumberOfChannels returns
            // for an undefined type.
            if (MaxNumberOfChannels < 1)
            {
                return false;
            }

            // 32 is the largest count the five-bit L_PCM_3D_Audio field can carry; other types
            // encode at most 8.
            if ((Type == AudioDataType.L_PCM_3D_Audio ? 32 : 8) < MaxNumberOfChannels)
            {
                return false;
            }

            return true;
        }
        private bool ValidateDependentValue()
        {
            // Negative values are rejected before the per-type limit is looked up.
            if (AudioFormatCodeDependentValue < 0)
            {
                return false;
            }

            // The limit depends on Type, so changing Type can invalidate an unchanged value.
            if (GetMaxumumFromType(Type) < AudioFormatCodeDependentValue)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取每种类型所能拥有的最大值
        /// </summary>
        /// <param name="type">种类</param>
        /// <returns></returns>
        private int GetMaxumumFromType(AudioDataType type)
        {
            // Each limit is the largest value that the type's third-byte field can carry after any
            // scaling that GetAudioFormatCodeDependentValue applies.
            int value;

            switch (type)
            {
                case AudioDataType.L_PCM:
                    // 0b111 is 7, the largest three-bit value.
                    value = 0b111;
                    break;
                case AudioDataType.AC_3:
                    // 0b11111111_000 is 2040, that is 255 times 8, the largest value the scaled
                    // byte can hold.
                    value = 0b11111111_000;
                    break;
                case AudioDataType.MPEG1:
                    value = 0b11111111_000;
                    break;
                case AudioDataType.MP3:
                    value = 0b11111111_000;
                    break;
                case AudioDataType.MPEG2:
                    value = 0b11111111_000;
                    break;
                case AudioDataType.AAC_LC:
                    value = 0b11111111_000;
                    break;
                case AudioDataType.DTS:
                    value = 0b11111111_000;
                    break;
                case AudioDataType.ATRAC:
                    value = 0b11111111_000;
                    break;
                case AudioDataType.OneBitAudio:
                    // 0b11111111 is 255, one unscaled byte.
                    value = 0b11111111;
                    break;
                case AudioDataType.EnhancedAC3:
                    value = 0b11111111;
                    break;
                case AudioDataType.DTS_HD:
                    value = 0b11111111;
                    break;
                case AudioDataType.MAT:
                    value = 0b11111111;
                    break;
                case AudioDataType.DST:
                    value = 0b11111111;
                    break;
                case AudioDataType.WMAPro:
                    value = 0b111;
                    break;
                case AudioDataType.MPEG4_HE_AAC:
                    // The MPEG-4 AAC types are allowed up to 7 here, while their read returns only
                    // 0..3.
                    value = 0b111;
                    break;
                case AudioDataType.MPEG4_HE_AAC_v2:
                    value = 0b111;
                    break;
                case AudioDataType.MPEG4_AAC_LC:
                    value = 0b111;
                    break;
                case AudioDataType.MPEG4_HE_AACAndMPEGSurround:
                    value = 0b111;
                    break;
                case AudioDataType.MPEG4_AAC_LCAndMPEGSurround:
                    value = 0b111;
                    break;
                case AudioDataType.MPEG_H_3D_Audio:
                    value = 0b111;
                    break;
                case AudioDataType.AC4:
                    value = 0b111;
                    break;
                case AudioDataType.L_PCM_3D_Audio:
                    value = 0b111;
                    break;
                // DRA and Reserved fall here and are allowed up to 2040 even though they write at
                // most three bits.
                default:
                    value = 0b11111111_000;
                    break;
            }

            return value;
        }

        /// <summary>
        /// 获取所有不合法的属性名
        /// </summary>
        /// <returns>属性名集合</returns>
        public IEnumerable<string> IllegalProperties()
        {
            // Type is not reported here, so an undefined type gives an empty list even though
            // ValidateValid fails.
            var properties = new List<string>();

            // Channel and value checks run independently, so both names can appear. A type outside
            // the enum gets MaxNumberOfChannels reported, since its channel count is 0.
            if (!ValidateMaxNumberOfChannels())
            {
                properties.Add(nameof(MaxNumberOfChannels));
            }

            if (!ValidateDependentValue())
            {
                properties.Add(nameof(AudioFormatCodeDependentValue));
            }

            return properties;
        }

        /// <summary>
        /// 获取属性所在的字节位置
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <returns>字节位置集合</returns>
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            // A name other than the two checked returns an empty list, not an error.
            var positions = new List<int>();

            if (propertyName == nameof(MaxNumberOfChannels))
            {
                // Channel bits live in the header byte; for L_PCM_3D_Audio one of them is in byte
                // 2, which this position list does not include.
                positions.Add(0);
            }
            else if (propertyName == nameof(AudioFormatCodeDependentValue))
            {
                // Index 2 is the same position that Create reads as bytes[2] and that ToBytes
                // fills from GetByte3.
                positions.Add(2);
            }

            return positions;
        }

        /// <summary>
        /// 获取属性所在的字节
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <returns>字节集合</returns>
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            // Each call rebuilds all three bytes through ToBytes, so the result reflects the
            // current properties. An unknown name gives an empty list.
            var bytes = new List<byte>();

            if (propertyName == nameof(MaxNumberOfChannels))
            {
                // Only the header byte is returned, even for L_PCM_3D_Audio, whose top channel bit
                // sits in the second byte.
                bytes.Add(ToBytes().First());
            }
            else if (propertyName == nameof(AudioFormatCodeDependentValue))
            {
                // Skip(2).Take(1) yields exactly the third byte, because ToBytes always returns
                // three.
                bytes.AddRange(ToBytes().Skip(2).Take(1));
            }

            return bytes;
        }
    }

    /// <summary>
    /// 列举所有可能存在的音频数据类型
    /// 这是一种没有什么条理的排序，官方故意在一个值里塞入了相当屎山的莫名其妙的逻辑
    /// 基于实体值(第一位字节+第三位字节)实体值顺序化可能存在的所有音频数据类型，1:L-PCM
    /// </summary>
    public enum AudioDataType
    {
        /// <summary>
        /// L-PCM
        /// </summary>
        L_PCM,
        /// <summary>
        /// AC-3
        /// </summary>
        AC_3,
        /// <summary>
        /// MPEG-1(包括MPEG2)
        /// </summary>
        MPEG1,
        /// <summary>
        /// MP3
        /// </summary>
        MP3,
        /// <summary>
        /// MPEG2，带多通道
        /// </summary>
        MPEG2,
        /// <summary>
        /// AAC
        /// </summary>
        AAC_LC,
        /// <summary>
        /// DTS
        /// </summary>
        DTS,
        /// <summary>
        /// ATRAC
        /// </summary>
        ATRAC,
        /// <summary>
        /// One Bit Audio
        /// </summary>
        OneBitAudio,
        /// <summary>
        /// Enhanced AC-3
        /// </summary>
        EnhancedAC3,
        /// <summary>
        /// DTS-HD
        /// </summary>
        DTS_HD,
        /// <summary>
        /// Meridian Lossless Packing (MAT)
        /// </summary>
        MAT,
        /// <summary>
        /// DST Audio
        /// </summary>
        DST,
        /// <summary>
        /// WMA Pro
        /// </summary>
        WMAPro,
        /// <summary>
        /// MPEG-4 HE AAC
        /// </summary>
        MPEG4_HE_AAC,
        /// <summary>
        /// MPEG-4 HE AAC v2
        /// </summary>
        MPEG4_HE_AAC_v2,
        /// <summary>
        /// MPEG-4 AAC LC
        /// </summary>
        MPEG4_AAC_LC,
        /// <summary>
        /// DRA
        /// </summary>
        DRA,
        /// <summary>
        /// MPEG-4 HE AAC + MPEG Surround
        /// </summary>
        MPEG4_HE_AACAndMPEGSurround,
        /// <summary>
        /// MPEG-4 AAC LC + MPEG Surround
        /// </summary>
        MPEG4_AAC_LCAndMPEGSurround,
        /// <summary>
        /// MPEG-H 3D Audio
        /// </summary>
        MPEG_H_3D_Audio,
        /// <summary>
        /// AC-4
        /// </summary>
        AC4,
        /// <summary>
        /// L-PCM 3D Audio
        /// </summary>
        L_PCM_3D_Audio,
        /// <summary>
        /// 保留
        /// </summary>
        Reserved,
        // The same values by audio format code, as the advanced-mode panels name them
        AudioCodeF0 = L_PCM,
        AudioCodeF1 = AC_3,
        AudioCodeF2 = MPEG1,
        AudioCodeF3 = MP3,
        AudioCodeF4 = MPEG2,
        AudioCodeF5 = AAC_LC,
        AudioCodeF6 = DTS,
        AudioCodeF7 = ATRAC,
        AudioCodeF8 = OneBitAudio,
        AudioCodeF9 = EnhancedAC3,
        AudioCodeF10 = DTS_HD,
        AudioCodeF11 = MAT,
        AudioCodeF12 = DST,
        AudioCodeF13 = WMAPro,
        /// <summary>
        /// Because each alias reuses an existing value, every switch in this file treats
        /// AudioCodeF14 exactly as MPEG4_HE_AAC.
        /// </summary>
        AudioCodeF14 = MPEG4_HE_AAC,
        AudioCodeF15 = MPEG4_HE_AAC_v2,
        AudioCodeF16 = MPEG4_AAC_LC,
        AudioCodeF17 = DRA,
        AudioCodeF18 = MPEG4_HE_AACAndMPEGSurround,
        AudioCodeF19 = MPEG4_AAC_LCAndMPEGSurround,
        AudioCodeF20 = MPEG_H_3D_Audio,
        AudioCodeF21 = AC4,
        AudioCodeF22 = L_PCM_3D_Audio,
        AudioCodeF23 = Reserved,
    }

    /// <summary>
    /// Supplies the human-readable label for each type through an extension method, so any
    /// AudioDataType value can call it directly.
    /// </summary>
    public static class AudioDataTypeExtension
    {
        /// <summary>
        /// Aliases resolve to their shared value, so, for example, AudioCodeF5 returns "AAC LC".
        /// </summary>
        public static string ToDisplayText(this AudioDataType type)
        {
            // Each defined value has its own case, so only values outside the enum reach the throw
            // below.
            switch (type)
            {
                case AudioDataType.L_PCM:
                    return "L-PCM";
                case AudioDataType.AC_3:
                    return "AC-3";
                case AudioDataType.MPEG1:
                    return "MPEG-1";
                case AudioDataType.MP3:
                    return "MP3";
                case AudioDataType.MPEG2:
                    return "MPEG2";
                case AudioDataType.AAC_LC:
                    return "AAC LC";
                case AudioDataType.DTS:
                    return "DTS";
                case AudioDataType.ATRAC:
                    return "ATRAC";
                case AudioDataType.OneBitAudio:
                    return "One Bit Audio";
                case AudioDataType.EnhancedAC3:
                    return "Enhanced AC-3";
                case AudioDataType.DTS_HD:
                    return "DTS-HD";
                case AudioDataType.MAT:
                    return "MAT";
                case AudioDataType.DST:
                    return "DST";
                case AudioDataType.WMAPro:
                    return "WMA Pro";
                case AudioDataType.MPEG4_HE_AAC:
                    return "MPEG-4 HE AAC";
                case AudioDataType.MPEG4_HE_AAC_v2:
                    return "MPEG-4 HE AAC v2";
                case AudioDataType.MPEG4_AAC_LC:
                    return "MPEG-4 AAC LC";
                case AudioDataType.DRA:
                    return "DRA";
                case AudioDataType.MPEG4_HE_AACAndMPEGSurround:
                    return "MPEG4-HE AAC + MPEGSurround";
                case AudioDataType.MPEG4_AAC_LCAndMPEGSurround:
                    return "MPEG4 AAC LC + MPEGSurround";
                case AudioDataType.MPEG_H_3D_Audio:
                    return "MPEG-H 3D Audio";
                case AudioDataType.AC4:
                    return "AC-4";
                case AudioDataType.L_PCM_3D_Audio:
                    return "L-PCM 3D Audio";
                case AudioDataType.Reserved:
                    return "Reserved";
            }

            // Reached for any value outside the enum, such as one built from an unknown extension
            // code.
            throw new ArgumentException();
        }
    }
}
