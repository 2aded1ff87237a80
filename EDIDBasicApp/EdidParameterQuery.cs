/*
 * Answers questions about the EDID currently held in the store by extracting an EDIDParameterDto
 * from its bytes and mapping one field to an application type such as VICResolution, Framerate or
 * SpeakerConfiguration. Nothing is cached: every getter goes through GetEDIDParameterDto, so each
 * answer reflects the store value at the moment of the call. GetAudioFormat extracts once for each
 * format it reads.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.IDKEDID;

namespace EDIDBasicApp
{
    internal class EdidParameterQuery
    {
        private ValnoLio.Generic.Store<byte[]> EDIDStore { get; set; }
        private EDIDParameterDtoExtracter EDIDParameterDtoExtracter { get; set; } = new EDIDParameterDtoExtracter();

        public EdidParameterQuery(ValnoLio.Generic.Store<byte[]> edidStore)
        {
            EDIDStore = edidStore;
        }

        public bool GetIsValid()
        {
            return GetEDIDParameterDto().IsValid;
        }

        public VICResolution GetResolution()
        {
            var resolution = GetEDIDParameterDto().resolution;
            // The byte is cast with no range check, so a code outside the enum comes back as an
            // unnamed VICResolution value.
            return (VICResolution)resolution;
        }

        public bool GetHDMIOrDVI()
        {
            var hdmi_mode = GetEDIDParameterDto().hdmi_mode;
            return hdmi_mode == CONST.EDID_HDMI_MODE_HDMI;
        }

        public Framerate GetFramerate()
        {
            var v_freq = GetEDIDParameterDto().v_freq;
            // Any v_freq other than the 60 Hz constant is reported as _50Hz.
            return v_freq == CONST.EDID_VERTICAL_FREQ_60HZ ? Framerate._60Hz : Framerate._50Hz;
        }

        public DeepColor GetDeepColor()
        {
            var color_depth = GetEDIDParameterDto().color_depth;
            return (DeepColor)color_depth;
        }

        public bool GetHDRSupport()
        {
            var hdr_support = GetEDIDParameterDto().hdr_support;
            // Only the value 1 counts as supported; any other byte gives false.
            return hdr_support == 1;
        }

        public bool GetScreenSizeAdjust()
        {
            var screen_size_adjust = GetEDIDParameterDto().screen_size_adjust;
            return screen_size_adjust == CONST.SCREENSIZE_EDID_ADJUST_ENABLE;
        }

        public bool GetAudioSupport()
        {
            var audio_support = GetEDIDParameterDto().audio_support;
            return audio_support == 1;
        }

        public EdidAudioFormat GetAudioFormat()
        {
            var pcm = (SamplingFrequency)GetEDIDParameterDto().audio_param.audio_pcm;
            var aac = (SamplingFrequency)GetEDIDParameterDto().audio_param.audio_aac;
            var dolby = (SamplingFrequency)GetEDIDParameterDto().audio_param.audio_dolby;
            var dolby_plus = (SamplingFrequency)GetEDIDParameterDto().audio_param.audio_dolby_plus;
            var dolby_true = (SamplingFrequency)GetEDIDParameterDto().audio_param.audio_dolby_true;
            var dts = (SamplingFrequency)GetEDIDParameterDto().audio_param.audio_dts;
            var dts_hd = (SamplingFrequency)GetEDIDParameterDto().audio_param.audio_dts_hd;

            return new EdidAudioFormat(pcm, aac, dolby, dolby_plus, dolby_true, dts, dts_hd);
        }

        public SpeakerConfiguration GetSpeakerConfiguration()
        {
            var speakers = new List<EdidSpeaker>();

            // Bit i of audio_speaker maps to EdidSpeaker value i, for as many bits as the enum has
            // values; higher bits are ignored. Example: audio_speaker 5 (binary 101) gives
            // speakers 0 and 2. SetSpeakerConfiguration in EdidParameterUpdater builds the same
            // mask in reverse.
            for (var i = 0; i <= Enum.GetValues(typeof(EdidSpeaker)).Length - 1; i++)
            {
                var bit = (short)Math.Pow(2, i);

                if ((GetEDIDParameterDto().audio_param.audio_speaker & bit) == bit)
                {
                    speakers.Add((EdidSpeaker)i);
                }
            }

            return new SpeakerConfiguration(new System.Collections.ObjectModel.ReadOnlyCollection<EdidSpeaker>(speakers));
        }

        /// <summary>
        /// Reads the store anew and runs the extracter on it each time it is called.
        /// </summary>
        private EDIDParameterDto GetEDIDParameterDto()
        {
            var edidBlockBuffer = EDIDStore.GetValue();
            var dto = EDIDParameterDtoExtracter.Extract(edidBlockBuffer);
            return dto;
        }
    }
}
