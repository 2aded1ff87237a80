/*
 * Groups one SamplingFrequency value per audio format into a single object, which a caller builds
 * with one constructor call and afterwards only reads.
 */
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

        /// <summary>
        /// All seven parameters share one type and are matched by position, so two swapped
        /// arguments still compile but store each value under the other format's property.
        /// </summary>
        public EdidAudioFormat(
            SamplingFrequency linearPCM,
            SamplingFrequency aac,
            SamplingFrequency dolbyDigital,
            SamplingFrequency dolbyDigitalPlus,
            SamplingFrequency dolbyTrueHD,
            SamplingFrequency dts,
            SamplingFrequency dtsHD)
        {
            LinearPCM = linearPCM;
            AAC = aac;
            DolbyDigital = dolbyDigital;
            DolbyDigitalPlus = dolbyDigitalPlus;
            DolbyTrueHD = dolbyTrueHD;
            DTS = dts;
            DTS_HD = dtsHD;
        }
    }
}
