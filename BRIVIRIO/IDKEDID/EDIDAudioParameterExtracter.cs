using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.IDKEDID
{
    internal class EDIDAudioParameterExtracter
    {
        /// <summary>
        /// Maps audio format codes to the fixed keys used by AudioBlocksExtracter: 0 PCM, 1 Dolby,
        /// 2 AAC, 3 Dolby Plus, 4 DTS, 5 DTS-HD, 6 Dolby True.
        /// </summary>
        public EDIDAudioParameter Extract(byte[] edid)
        {
            var edidBlocks = EDIDBlockConverter.Convert(edid);
            var audioDatablock = CTADataBlockBytesExtracter.Extractor(edidBlocks, typeof(AudioDataBlock));
            // Throws KeyNotFoundException later if no speaker allocation header is found, so
            // callers only reach here when basic audio is flagged.
            var speaker = CTADataBlockBytesExtracter.Extractor(edidBlocks, typeof(SpeakerAllocationDataBlock));

            // audio_channel
            var audioBlocks = AudioBlocksExtracter.Extract(audioDatablock);
            var audio_channel = ExtractAudioChannel(audioBlocks);

            //audio_speaker
            var speakerBlocks = SpeakerBlockExtracter.Extract(speaker);
            var audio_speaker = ExtractAudioSpeaker(speakerBlocks);

            // Each result is 1 to 7 for the highest sample-rate bit set, or 0 when that format has
            // no descriptor.
            var audio_pcm = ExtractAudioFormat(audioBlocks, 0);
            var audio_aac = ExtractAudioFormat(audioBlocks, 2);
            var audio_dolby = ExtractAudioFormat(audioBlocks, 1);
            var audio_dolby_plus = ExtractAudioFormat(audioBlocks, 3);
            var audio_dolby_true = ExtractAudioFormat(audioBlocks, 6);
            var audio_dts = ExtractAudioFormat(audioBlocks, 4);
            var audio_dts_hd = ExtractAudioFormat(audioBlocks, 5);

            return new EDIDAudioParameter
            {
                audio_channel = audio_channel,
                audio_speaker = audio_speaker,
                audio_pcm = audio_pcm,
                audio_aac = audio_aac,
                audio_dolby = audio_dolby,
                audio_dolby_plus = audio_dolby_plus,
                audio_dolby_true = audio_dolby_true,
                audio_dts = audio_dts,
                audio_dts_hd = audio_dts_hd
            };
        }

        /// <summary>
        /// Channel count of the PCM short audio descriptor, or of the first one when PCM is off
        /// </summary>
        /// <param name="audioBlocks"></param>
        /// <returns></returns>
        private byte ExtractAudioChannel(Dictionary<int, byte[]> audioBlocks)
        {
            //Format:
            // byte1
            // [0] 000
            // [1-3] 011 : PCM （LCPM）
            // [4-7] 0000 : 2 channel
            // byte2
            // [0] uint_32kHz
            // [1] uint_44.1kHz
            // [2] uint_48kHz
            // [3] unit_88.2kHz
            // [4] unit_96kHz
            // [5] uint_176.4kHz
            // [6] uint_192kHz
            // [7] reserved
            // byte3
            // [0-7] uint_16bit
            // byte4
            // [0] uint_20bit
            // [1] uint_24bit
            // [2-7] reserved
            var pcmAudioBlockBytes = audioBlocks[0] ?? audioBlocks.Values.FirstOrDefault(s => s != null);
            if (pcmAudioBlockBytes == null)
            {
                return 0;
            }
            // 0 ~ 7 : 1 ~ 8ch
            return (byte)((pcmAudioBlockBytes[0] & 0x07) + 1);
        }

        /// <summary>
        /// Skips the header byte and packs the first two payload bytes little-endian; for example
        /// 0x02 and 0x01 give 0x0102.
        /// </summary>
        private short ExtractAudioSpeaker(byte[] speakerAllocationBlock)
        {
            //Format:
            //b1
            // [0] FLW/FRW
            // [1] RLC/RRC
            // [2] FLC/FRC
            // [3] LFE
            // [4] FC
            // [5] RC
            // [6] FLH/FRH
            // [7] RLH/RRH
            //b2
            // [0] TpFL/TpFR
            // [1] SiL/SiR
            // [2] TpS
            // [3] TpC
            // [4] TpFLC/TpFRC
            // [5] LS or RS
            // [6-7] Reserved
            //b3
            // [0-7] Reserved
            return (short)(speakerAllocationBlock[1] + (speakerAllocationBlock[2] << 8));
        }

        /// <summary>
        /// Highest sampling rate bit of the audio format
        /// 1 ~ 7, 0 when not supported
        /// </summary>
        /// <param name="audioBlocks"></param>
        /// <param name="audioFormat"></param>
        /// <returns></returns>
        private byte ExtractAudioFormat(Dictionary<int, byte[]> audioBlocks, byte audioFormat)
        {
            // Every key 0 to 6 is pre-seeded by AudioBlocksExtracter, so the lookup never throws;
            // a null entry means no descriptor of this format.
            var audioFormatBlock = audioBlocks[audioFormat];
            if (audioFormatBlock == null)
            {
                return 0;
            }

            // 7 ~ 1
            for (int i = 6; 0 <= i; i--)
            {
                // Walks bits 6 down to 0 of the sample-rate byte so the highest rate wins; bit 6
                // (192kHz) returns 7.
                var targetBit = (byte)Math.Pow(2, i) ;
                if ((audioFormatBlock[1] & targetBit) == targetBit)
                {
                    return (byte)(i + 1);
                }
            }
            return 0;
        }
    }
}
