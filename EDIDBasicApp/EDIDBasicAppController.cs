/*
 * Acts as a thin front for the EDID editor: every Change or Update method forwards its arguments
 * to the single parameter updater, and every Get method reads back through one of four query
 * objects. The controller holds no settings of its own, so each read returns whatever the queries
 * report at call time. Colorspace, product information and monitor name each have their own query
 * object, while the other readings come from the general parameter query.
 */
using BRIVIRIO.EDID.Application;

namespace EDIDBasicApp
{
    class EDIDBasicAppController
    {
        private EdidParameterUpdater Updater { get; set; }

        private EdidParameterQuery Query { get; set; }

        private ColorspaceQuery ColorspaceQuery { get; set; }

        private EdidProductInfoQuery EdidProductInfoQuery { get; set; }

        private MonitorNameQuery MonitorNameQuery { get; set; }

        /// <summary>
        /// Stores the dependencies exactly as given, with no null checks, so a null dependency only
        /// shows up as a NullReferenceException when a method that uses it is called.
        /// </summary>
        public EDIDBasicAppController(EdidParameterUpdater updater, EdidParameterQuery query, ColorspaceQuery colorspaceQuery, ColorspaceUpdater colorspaceUpdater, EdidProductInfoQuery edidProductInfoQuery, MonitorNameQuery monitorNameQuery)
        {
            Updater = updater;
            Query = query;
            ColorspaceQuery = colorspaceQuery;
            EdidProductInfoQuery = edidProductInfoQuery;
            MonitorNameQuery = monitorNameQuery;
        }

        /// <summary>
        /// The colour space is passed along with the resolution, so the updater receives both in
        /// one call rather than through a separate ChangeColorSpace call.
        /// </summary>
        public void ChangeResolution(VICResolution resolution, ColorSpace colorSpace)
        {
            Updater.ChangeResolution(resolution, colorSpace);
        }

        /// <summary>
        /// Hands the full set of video and audio settings to the updater in one call, so the
        /// HDMI/DVI switch and the related settings reach the updater together.
        /// </summary>
        public void ChangeHDMIOrDVI(bool isHdmi, VICResolution resolution, DeepColor deepColor, ColorSpace colorspace, bool isHDRSupport, bool isAudioSupport, EdidAudioFormat audioFormat, SpeakerConfiguration speakerConfiguration)
        {
            Updater.ChangeHDMIOrDVI(isHdmi, resolution, deepColor, colorspace, isHDRSupport, isAudioSupport, audioFormat, speakerConfiguration);
        }

        public void ChangeFramerate(Framerate framerate, VICResolution resolution, ColorSpace colorSpace)
        {
            Updater.ChangeFramerate(framerate, resolution, colorSpace);
        }

        public void ChangeDeepColor(DeepColor deepColor)
        {
            Updater.ChangeDeepColor(deepColor);
        }

        /// <summary>
        /// The enum is converted to a ColorspaceDto through ColorspaceHelper before it reaches the
        /// updater, whereas ChangeResolution and ChangeFramerate pass the ColorSpace enum
        /// unchanged.
        /// </summary>
        public void ChangeColorSpace(ColorSpace colorSpace)
        {
            var colorspace = ColorspaceHelper.ToColorSpaceDto(colorSpace);
            Updater.ChangeColorSpace(colorspace);
        }

        public void ChangeHDRSupport(bool isSupport)
        {
            Updater.ChangeHDRSupport(isSupport);
        }

        public void ChangeAudioSupport(bool isSupport, EdidAudioFormat audioFormat, SpeakerConfiguration speakerConfiguration)
        {
            Updater.ChangeAudioSupport(isSupport,audioFormat,speakerConfiguration);
        }

        public void ChangeAudioFormat(EdidAudioFormat audioFormat)
        {
            Updater.ChangeAudioFormat(audioFormat);
        }

        public void ChangeSpeakerConfiguration(SpeakerConfiguration speakerConfiguration)
        {
            Updater.ChangeSpeakerConfiguration(speakerConfiguration);
        }

        public void ChangeManufactureName(string name)
        {
            Updater.ChangeManufactureName(name);
        }

        public void ChangeProductCode(string productCode)
        {
            Updater.ChangeProductCode(productCode);
        }

        public void UpdateMonitorName(string monitorName)
        {
            Updater.UpdateMonitorName(monitorName);
        }

        /// <summary>
        /// Despite the Update prefix, this forwards to the updater's ChangeScreenSizeAdjust.
        /// </summary>
        public void UpdateScreenSizeAdjust(bool isScreenSizeAdjust)
        {
            Updater.ChangeScreenSizeAdjust(isScreenSizeAdjust);
        }


        /// <summary>
        /// Validity is whatever the parameter query reports, and this controller adds no checks of
        /// its own.
        /// </summary>
        public bool GetIsValid()
        {
            return Query.GetIsValid();
        }

        public VICResolution GetResolution()
        {
            return Query.GetResolution();
        }

        public bool GetHDMIOrDVI()
        {
            return Query.GetHDMIOrDVI();
        }

        public Framerate GetFramerate()
        {
            return Query.GetFramerate();
        }

        public DeepColor GetDeepColor()
        {
            return Query.GetDeepColor();
        }

        /// <summary>
        /// The colour space is read from the dedicated ColorspaceQuery and comes back as a
        /// ColorspaceDto, not as the ColorSpace enum that ChangeColorSpace accepts.
        /// </summary>
        public ColorspaceDto GetColorSpace()
        {
            return ColorspaceQuery.GetColorspace();
        }

        public bool GetHDRSupport()
        {
            return Query.GetHDRSupport();
        }

        public bool GetScreenSizeAdjust()
        {
            return Query.GetScreenSizeAdjust();
        }


        public bool GetAudioSupport()
        {
            return Query.GetAudioSupport();
        }

        public EdidAudioFormat GetAudioFormat()
        {
            return Query.GetAudioFormat();
        }

        public SpeakerConfiguration GetSpeakerConfiguration()
        {
            return Query.GetSpeakerConfiguration();
        }

        /// <summary>
        /// Manufacturer name and product code are both read from the product-info query, not from
        /// the general parameter query.
        /// </summary>
        public string GetManufactureName()
        {
            return EdidProductInfoQuery.GetManufactureName();
        }

        public string GetProductCode()
        {
            return EdidProductInfoQuery.GetProductCode();
        }

        /// <summary>
        /// The monitor name comes from its own query object, which is separate from the updater's
        /// UpdateMonitorName that writes it.
        /// </summary>
        public string GetMonitorName()
        {
            return MonitorNameQuery.GetName();
        }
    }
}
