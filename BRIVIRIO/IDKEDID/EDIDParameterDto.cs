/*
 * Carries the values decoded from one EDID, one field per extracted setting, together with an
 * IsValid flag.
 */
namespace BRIVIRIO.IDKEDID
{
    public class EDIDParameterDto
    {
        public byte resolution { get; init; }
        public byte hdmi_mode { get; init; }
        public byte analog_mode { get; init; }
        public short v_freq { get; init; }
        public byte color_depth { get; init; }
        public byte audio_support { get; init; }
        public EDIDAudioParameter audio_param { get; init; }
        public byte hdr_support { get; init; }
        public byte screen_size_adjust { get; init; }
        public bool IsValid { get; init; }
        /// <summary>
        /// The parameters follow a different order from the properties: hdr_support and
        /// screen_size_adjust come before audio_support, so positional callers must keep that
        /// order. isValid defaults to true. EDIDParameterDtoExtracter passes false, along with
        /// zeroed values, when byte validation fails.
        /// </summary>
        public EDIDParameterDto(
            byte resolution,
            byte hdmi_mode,
            byte analog_mode,
            short v_freq,
            byte color_depth,
            byte hdr_support,
            byte screen_size_adjust,
            byte audio_support,
            EDIDAudioParameter audio_param,
            bool isValid = true
        )
        {
            this.resolution = resolution;
            this.hdmi_mode = hdmi_mode;
            this.analog_mode = analog_mode;
            this.v_freq = v_freq;
            this.color_depth = color_depth;
            this.hdr_support = hdr_support;
            this.screen_size_adjust = screen_size_adjust;
            this.audio_support = audio_support;
            this.audio_param = audio_param;
            this.IsValid = isValid;
        }
    }
}
