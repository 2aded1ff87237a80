/*
 * Edits the EDID held in a shared byte store. Each Change method reads the current bytes into an
 * EDIDParameter, alters one or more fields, and regenerates the whole buffer with EdidGenerator
 * before dispatching it under the store's ID. GenerateEdidData is given only EDIDParameter, so
 * UpdateEDID first reads the colour space, product info and monitor name, and after dispatching
 * writes them back through their own updaters in that order. Every helper is built on the same
 * store and dispatcher, so each step reads what the previous one left. The colour space can also
 * be changed alone, which regenerates only when the resolution code has to change.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.IDKEDID;
using BRIVIRIO.EDIDUnsafe;
using ValnoLio;
using ValnoLio.Generic;

namespace EDIDBasicApp
{
    /// <summary>
    /// EDIDパラメータを更新
    /// </summary>
    internal class EdidParameterUpdater
    {
        /// <summary>
        /// EDID生成器
        /// </summary>
        private EdidGenerator EdidGenerator { get; set; }

        /// <summary>
        /// EDIDのストア
        /// </summary>
        private Store<byte[]> EDIDStore { get; set; }

        /// <summary>
        /// ディスパッチャー
        /// </summary>
        private Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// EDIDの製品情報更新器
        /// </summary>
        private EdidProductInfoUpdater EdidProductInfoUpdater { get; set; }

        /// <summary>
        /// EDIDの製品情報問合せ器
        /// </summary>
        private EdidProductInfoQuery EdidProductInfoQuery { get; set; }

        /// <summary>
        /// モニター名更新器
        /// </summary>
        private MonitorNameUpdater MonitorNameUpdater { get; set; }

        /// <summary>
        /// モニター名問い合わせ器
        /// </summary>
        private MonitorNameQuery MonitorNameQuery { get; set; }
        /// <summary>
        /// Turns the stored bytes into the DTO that GetEDIDParameter copies into an EDIDParameter.
        /// </summary>
        private EDIDParameterDtoExtracter EDIDParameterDtoExtracter { get; set; } = new EDIDParameterDtoExtracter();
        private ColorspaceLimitApplier ColorspaceLimitApplier { get; set; } = new ColorspaceLimitApplier();
        private ColorspaceQuery ColorspaceQuery { get; set; }
        private ColorspaceUpdater ColorspaceUpdater { get; set; }

        public EdidParameterUpdater(EdidGenerator edidGenerator, Store<byte[]> edidStore, Dispatcher dispatcher)
        {
            EdidGenerator = edidGenerator;
            EDIDStore = edidStore;
            Dispatcher = dispatcher;
            EdidProductInfoUpdater = new EdidProductInfoUpdater(EDIDStore, Dispatcher);
            EdidProductInfoQuery = new EdidProductInfoQuery(EDIDStore);
            MonitorNameUpdater = new MonitorNameUpdater(EDIDStore, Dispatcher);
            MonitorNameQuery = new MonitorNameQuery(EDIDStore);
            ColorspaceQuery = new ColorspaceQuery(EDIDStore);
            ColorspaceUpdater = new ColorspaceUpdater(EDIDStore, Dispatcher);
        }

        public void ChangeResolution(VICResolution resolution, ColorSpace colorSpace)
        {
            var edidParameter = GetEDIDParameter();
            // The resolution code depends on the colour space as well, so callers pass both, and
            // the colour space is applied after regeneration for that code.
            edidParameter.resolution = resolution.ToByte(colorSpace);
            UpdateEDID(edidParameter, colorSpace.ToColorSpaceDto());
        }

        public void ChangeHDMIOrDVI(bool isHdmi, VICResolution resolution, DeepColor deepColor, ColorSpace colorSpace, bool isHDRSupport, bool isAudioSupport, EdidAudioFormat audioFormat, SpeakerConfiguration speakerConfiguration)
        {
            var edidParameter = GetEDIDParameter();
            edidParameter.resolution = resolution.ToByte(colorSpace);
            // Convert.ToByte gives 1 for true and 0 for false. The colour depth, HDR, audio and
            // speaker fields are written only when that value equals the HDMI mode constant;
            // switching to DVI leaves them as they were in the stored EDID.
            edidParameter.hdmi_mode = Convert.ToByte(isHdmi);

            if (edidParameter.hdmi_mode == CONST.EDID_HDMI_MODE_HDMI)
            {
                edidParameter.color_depth = (byte)deepColor;
                edidParameter.hdr_support = Convert.ToByte(isHDRSupport);
                edidParameter.audio_support = Convert.ToByte(isAudioSupport);
                SetAudioFormat(edidParameter, audioFormat);
                SetSpeakerConfiguration(edidParameter, speakerConfiguration);
            }

            UpdateEDID(edidParameter, colorSpace.ToColorSpaceDto());
        }

        public void ChangeFramerate(Framerate framerate, VICResolution resolution, ColorSpace colorSpace)
        {
            var edidParameter = GetEDIDParameter();
            edidParameter.resolution = resolution.ToByte(colorSpace);
            // Any framerate other than _60Hz writes the 50 Hz constant.
            edidParameter.vertical_freq = framerate == Framerate._60Hz ? CONST.EDID_VERTICAL_FREQ_60HZ : CONST.EDID_VERTICAL_FREQ_50HZ;
            UpdateEDID(edidParameter, colorSpace.ToColorSpaceDto());
        }

        public void ChangeDeepColor(DeepColor deepColor)
        {
            var edidParameter = GetEDIDParameter();
            edidParameter.color_depth = (byte)deepColor;
            UpdateEDID(edidParameter);
        }

        public void ChangeHDRSupport(bool isSupport)
        {
            var edidParameter = GetEDIDParameter();
            edidParameter.hdr_support = Convert.ToByte(isSupport);
            UpdateEDID(edidParameter);
        }

        public void ChangeAudioSupport(bool isSupport, EdidAudioFormat audioFormat, SpeakerConfiguration speakerConfiguration)
        {
            var edidParameter = GetEDIDParameter();
            SetAudioFormat(edidParameter, audioFormat);
            SetSpeakerConfiguration(edidParameter, speakerConfiguration);
            // Audio format and speakers are written even when support is turned off, so those
            // choices stay in the EDID for a later switch back on.
            edidParameter.audio_support = Convert.ToByte(isSupport);
            UpdateEDID(edidParameter);
        }

        public void ChangeAudioFormat(EdidAudioFormat audioFormat)
        {
            var edidParameter = GetEDIDParameter();
            SetAudioFormat(edidParameter, audioFormat);
            UpdateEDID(edidParameter);
        }

        public void ChangeSpeakerConfiguration(SpeakerConfiguration speakerConfiguration)
        {
            var edidParameter = GetEDIDParameter();
            SetSpeakerConfiguration(edidParameter, speakerConfiguration);
            UpdateEDID(edidParameter);
        }

        public void ChangeManufactureName(string name)
        {
            // The parameter is read before the product info changes, but it carries no product
            // info. UpdateEDID reads the product info after the Update below, so the new
            // manufacturer name is the one written back after regeneration.
            var edidParameter = GetEDIDParameter();
            var productCode = EdidProductInfoQuery.GetProductCode();
            var productInfo = new EdidProductInfo(name, productCode);
            EdidProductInfoUpdater.Update(productInfo);
            UpdateEDID(edidParameter);
        }

        public void ChangeProductCode(string productCode)
        {
            var edidParameter = GetEDIDParameter();
            // Same order as ChangeManufactureName: the current manufacturer name is kept and only
            // the product code changes.
            var manufactureName = EdidProductInfoQuery.GetManufactureName();
            var productInfo = new EdidProductInfo(manufactureName, productCode);
            EdidProductInfoUpdater.Update(productInfo);
            UpdateEDID(edidParameter);
        }

        public void ChangeScreenSizeAdjust(bool isAdjust)
        {
            var edidParameter = GetEDIDParameter();
            edidParameter.screen_size_adjust = (byte)(isAdjust ? 1 : 0);
            UpdateEDID(edidParameter);
        }

        private void SetAudioFormat(EDIDParameter parameter, EdidAudioFormat audioFormat)
        {
            parameter.audio_param.audio_pcm = (byte)audioFormat.LinearPCM;
            parameter.audio_param.audio_aac = (byte)audioFormat.AAC;
            parameter.audio_param.audio_dolby = (byte)audioFormat.DolbyDigital;
            parameter.audio_param.audio_dolby_plus = (byte)audioFormat.DolbyDigitalPlus;
            parameter.audio_param.audio_dolby_true = (byte)audioFormat.DolbyTrueHD;
            parameter.audio_param.audio_dts = (byte)audioFormat.DTS;
            parameter.audio_param.audio_dts_hd = (byte)audioFormat.DTS_HD;
        }

        private void SetSpeakerConfiguration(EDIDParameter parameter, SpeakerConfiguration speakerConfiguration)
        {
            var audio_channel = (byte)speakerConfiguration.SpeakerCount;
            // audio_speaker is the sum of 2 to the power of each speaker value: speakers 0 and 2
            // give 1 + 4 = 5, the mask GetSpeakerConfiguration decodes. A speaker listed twice
            // adds its bit twice and carries into the next one.
            var audio_speaker = (short)speakerConfiguration.Speakers.Select(s => Math.Pow(2, (int)s)).Sum();
            parameter.audio_param.audio_channel = audio_channel;
            parameter.audio_param.audio_speaker = audio_speaker;
        }

        private void UpdateEDID(EDIDParameter parameter)
        {
            // Used by changes that do not touch the resolution. The colour space is read from the
            // store before regeneration so it can be reapplied unchanged.
            var colorspace = GetColorSpace();
            UpdateEDID(parameter, colorspace);
        }

        private void UpdateEDID(EDIDParameter parameter, ColorspaceDto colorspace)
        {
            // Product info and monitor name are read before GenerateEdidData and written back
            // after the dispatch, so the regenerated EDID keeps the values the stored one had.
            var info = EdidProductInfoQuery.GetEdidProductInfo();
            var name = MonitorNameQuery.GetName();

            var buffer = EDIDStore.GetValue();
            // The buffer goes through EDIDBlockConverter.Convert on both sides of generation. It
            // is passed by ref, so the second Convert and the dispatch use whatever array
            // GenerateEdidData leaves in buffer.
            EDIDBlockConverter.Convert(buffer);
            EdidGenerator.GenerateEdidData(ref buffer, parameter);
            EDIDBlockConverter.Convert(buffer);
            Dispatcher.Dispatch(EDIDStore.ID, buffer);
            // Runs after the dispatch and reads vertical_freq from the store again. The product
            // info and monitor name updates then follow in that order.
            ChangeColorSpace(colorspace, parameter.resolution);

            UpdateEDIDProductInfo(info);
            UpdateMonitorName(name);
        }

        /// <summary>
        /// 色空間を変更
        /// </summary>
        /// <param name="colorSpace"></param>
        public void ChangeColorSpace(ColorspaceDto colorSpace)
        {
            var parameter = GetEDIDParameter();
            var resolution = ResolutionApplier.ApplyOfColorspace(parameter.resolution, colorSpace);
            // A code that changes is made anew, so the video blocks carry the modes it lists.
            if (resolution != parameter.resolution)
            {
                parameter.resolution = resolution;
                UpdateEDID(parameter, colorSpace);
                return;
            }
            // The resolution code is unchanged, so only ColorspaceUpdater writes and
            // GenerateEdidData is not called.
            ChangeColorSpace(colorSpace, resolution);
        }

        private void ChangeColorSpace(ColorspaceDto colorSpace, byte resolution)
        {
            // The requested colour space first goes through ColorspaceLimitApplier for this
            // resolution code. ColorspaceUpdater receives that result together with the
            // vertical_freq currently stored.
            var appliedColorSpace = ColorspaceLimitApplier.ApplyOfLimit(colorSpace, resolution);
            var parameter = GetEDIDParameter();
            ColorspaceUpdater.Update(appliedColorSpace, resolution, parameter.vertical_freq);
        }

        private void UpdateEDIDProductInfo(EdidProductInfo info)
        {
            EdidProductInfoUpdater.Update(info);
        }

        /// <summary>
        /// モニター名を更新
        /// </summary>
        /// <param name="name"></param>
        public void UpdateMonitorName(string name)
        {
            // Passes straight to MonitorNameUpdater with no regeneration, unlike the Change
            // methods.
            MonitorNameUpdater.Update(name);
        }

        /// <summary>
        /// 現在の色空間を取得
        /// </summary>
        /// <returns></returns>
        public ColorspaceDto GetColorSpace()
        {
            return ColorspaceQuery.GetColorspace();
        }

        /// <summary>
        /// Fields absent from the DTO mapping are left at their defaults when regeneration runs.
        /// </summary>
        private EDIDParameter GetEDIDParameter()
        {
            // analog_mode has no Change method here; copying it keeps the stored value through
            // every regeneration.
            var edidBlockBuffer = EDIDStore.GetValue();
            var dto = EDIDParameterDtoExtracter.Extract(edidBlockBuffer);
            var param = new EDIDParameter
            {
                resolution = dto.resolution,
                hdmi_mode = dto.hdmi_mode,
                analog_mode = dto.analog_mode,
                vertical_freq = dto.v_freq,
                hdr_support = dto.hdr_support,
                audio_support = dto.audio_support,
                color_depth = dto.color_depth,
                screen_size_adjust = dto.screen_size_adjust,
                audio_param = dto.audio_param
            };
            return param;
        }
    }
}
