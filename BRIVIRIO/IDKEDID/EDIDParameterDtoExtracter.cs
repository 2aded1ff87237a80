using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.IDKEDID
{
    public class EDIDParameterDtoExtracter
    {
        protected const int INPUT_DEFINITION_ADDR = 20;
        protected const int STANDARD_ADDR = 38;
        protected const int DETAILED_ADDR = 54;

        private EdidData EdidData { get; } = new EdidData();
        private ResolutionExtractor ResolutionExtractor { get; set; } = new ResolutionExtractor();
        private EDIDAudioParameterExtracter AudioParameterExtracter { get; set; } = new EDIDAudioParameterExtracter();

        /// <summary>
        /// Validation runs first; resolution depends on hdmi_mode and v_freq, so those are read
        /// before it.
        /// </summary>
        public EDIDParameterDto Extract(byte[] edid)
        {
            byte resolution = 0;
            byte hdmi_mode = 0;
            byte analog_mode = 0;
            short v_freq = 0;
            byte screen_size_adjust = 0;
            byte color_depth = 0;
            byte hdr_support = 0;
            byte audio_support = 0;
            var audio_param = new EDIDAudioParameter();
            // PCM is reported as supported even when no audio data is parsed, matching how the
            // reference patterns are generated.
            audio_param.audio_pcm = 1;

            // Any non-null validation result means the bytes cannot be read safely, so all
            // defaults are returned with IsValid false.
            if (new EdidValidater().ValidateEDIDBytes(edid) != null)
            {
                return new EDIDParameterDto(resolution, hdmi_mode, analog_mode, v_freq, color_depth, hdr_support, screen_size_adjust, audio_support, audio_param, false);
            }

            hdmi_mode = ExtractHdmiMode(edid);
            analog_mode = ExtractAnalogMode(edid);
            v_freq = ExtractVerticalFrequency(edid);
            resolution = ExtractResolution(edid, hdmi_mode, v_freq);
            screen_size_adjust = ExtractScreenSizeAdjust(edid, resolution);

            // Colour depth, HDR and audio live in the CTA extension, which is only read when byte
            // 128 marks one.
            if (hdmi_mode == CONST.EDID_HDMI_MODE_HDMI)
            {
                color_depth = ExtractColorDepth(edid);
                hdr_support = ExtractHDRSupport(edid);
                audio_support = ExtractAudioSupport(edid);
                // The speaker and audio descriptor parse is skipped unless the basic audio bit is
                // set.
                if (audio_support == 1)
                {
                    audio_param = ExtractAudioParameter(edid);
                }
            }

            return new EDIDParameterDto(
                resolution,
                hdmi_mode,
                analog_mode,
                v_freq,
                color_depth,
                hdr_support,
                screen_size_adjust,
                audio_support,
                audio_param
            );
        }

        private byte ExtractResolution(byte[] edid, byte hdmi_mode, short v_freq)
        {
            return ResolutionExtractor.Extract(edid, hdmi_mode, v_freq);
        }

        /// <summary>
        /// Adjusted (1) when bytes 21 and 22 hold the screen size of the preferred timing.
        /// </summary>
        private byte ExtractScreenSizeAdjust(byte[] edid, byte resolution)
        {
            var screen = EdidData.kEdid_Hv_Screen[EdidData.kEdid_timing_table[resolution][8]];
            return edid[21] == screen[0] && edid[22] == screen[1] ? CONST.SCREENSIZE_EDID_ADJUST_ENABLE : CONST.SCREENSIZE_EDID_ADJUST_DISABLE;
        }

        private byte ExtractHdmiMode(byte[] edid)
        {
            return HdmiModeExtracter.Extract(edid);
        }

        /// <summary>
        /// Digital (0) Analog (1)
        /// </summary>
        /// <param name="edid"></param>
        /// <returns></returns>
        private byte ExtractAnalogMode(byte[] edid)
        {
            // Bit 7 of byte 20 set means a digital input, which maps to 0.
            return 0x80 == (edid[INPUT_DEFINITION_ADDR] & 0x80) ? CONST.EDID_ANALOG_MODE_DEGITAL : CONST.EDID_ANALOG_MODE_ANALOG;
        }

        private short ExtractVerticalFrequency(byte[] edid)
        {
            return VerticalFrequencyExtracter.Extract(edid);
        }

        /// <summary>
        ///  default Unsopport, 8bit(1), 10bit(2)
        /// </summary>
        /// <param name="edid"></param>
        /// <returns></returns>
        private byte ExtractColorDepth(byte[] edid)
        {
            return ColorDepthExtracter.Extract(edid);
        }

        /// <summary>
        /// default Unsupport(0), Suppport(1)
        /// </summary>
        /// <param name="edid"></param>
        /// <returns></returns>
        private byte ExtractHDRSupport(byte[] edid)
        {
            var ctaBlock = EDIDBlockConverter.Convert(edid);
            var hdrStaticMetadataBlock = CTADataBlockBytesExtracter.Extractor(ctaBlock, typeof(HDRStaticMetadataDataBlock));
            // Presence alone counts: any HDR static metadata block yields 1, its contents are not
            // inspected.
            return (byte)(hdrStaticMetadataBlock.Length > 0 ? 1 : 0);
        }

        private byte ExtractAudioSupport(byte[] edid)
        {
            //Only support PCM audio format, so we need confirm the support_basic_audio bit
            //Byte3 -> Basic_Audio_support -> 1
            //Format:
            //Byte 0: 02h
            //Byte 1: 03h
            //Byte 2: DCh
            //Byte 3: Byte3[7:0]
            //| B |  V  | A | S | Y | Cb  | Cr  | 0 | 0 |
            //| 0 | 000 | 0 | 0 | 0 |  0  |  0  | 0 | 0 |
            //B: 1: Basic audio supported.
            //V: Indicates support for YCbCr 4:2:0 capability map data block
            //A: Indicates support for AI
            //S: 1: 48kHz I2S Sampling Packets can extend to 192kHz
            //Y: 1: YCbCr 4:4:4 in addition to RGB
            //Cb: YCbCr 4:2:0
            //Cr: YCbCr 4:2:0

            return (byte)((edid.Skip(128).Take(4).ToArray()[3] & 0x40) == 0x40 ? 1 : 0);
        }

        private EDIDAudioParameter ExtractAudioParameter(byte[] edid)
        {
            return AudioParameterExtracter.Extract(edid);
        }
    }
}
