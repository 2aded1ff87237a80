namespace BRIVIRIO.EDID.Application
{
    /// <summary>
    /// Holds the sampling frequencies reported for each audio format; the values can only be set
    /// through the constructor.
    /// </summary>
    public class EdidAudioFormat
    {
        public SamplingFrequency LinearPCM { get; private set; }
        public SamplingFrequency AAC { get; private set; }
        public SamplingFrequency DolbyDigital { get; private set; }
        public SamplingFrequency DolbyDigitalPlus { get; private set; }
        public SamplingFrequency DolbyTrueHD { get; private set; }
        public SamplingFrequency DTS { get; private set; }
        public SamplingFrequency DTS_HD { get; private set; }

        public EdidAudioFormat(
            SamplingFrequency linearPCM,
            SamplingFrequency aAC,
            SamplingFrequency dolbyDigital,
            SamplingFrequency dolbyDigitalPlus,
            SamplingFrequency dolbyTrueHD,
            SamplingFrequency dTS,
            SamplingFrequency dTS_HD)
        {
            LinearPCM = linearPCM;
            AAC = aAC;
            DolbyDigital = dolbyDigital;
            DolbyDigitalPlus = dolbyDigitalPlus;
            DolbyTrueHD = dolbyTrueHD;
            DTS = dTS;
            DTS_HD = dTS_HD;
        }
    }
}
