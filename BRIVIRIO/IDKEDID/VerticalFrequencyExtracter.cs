/*
 * Decides whether the EDID's detailed timing is one of the known 60 Hz or 50 Hz timings.
 */
namespace BRIVIRIO.IDKEDID
{
    internal static class VerticalFrequencyExtracter
    {
        private const int STANDARD_ADDR = 38;
        private const int DETAILED_ADDR = 54;
        private static EdidData EdidData { get; } = new EdidData();

        public static short Extract(byte[] edid)
        {
            // AsSpan needs the EDID to hold at least 90 bytes, otherwise it throws.
            var detailed1_60hz_timing = edid.AsSpan(DETAILED_ADDR, 18).ToArray();
            var detailed3_60hz_timing = edid.AsSpan(72, 18).ToArray();
            var detailed1_60hz_timing_reference = EdidData.kEdid_Detailed_timing[0];
            // The first descriptor is used unless it equals the first reference 60 Hz timing. In
            // that case the descriptor at offset 72 is used instead.
            var detailedTiming = !detailed1_60hz_timing.SequenceEqual(detailed1_60hz_timing_reference) ?
                detailed1_60hz_timing : detailed3_60hz_timing;

            var isContains60Hz = EdidData.kEdid_Detailed_timing.Any(s => s.SequenceEqual(detailedTiming));
            if (isContains60Hz)
            {
                return CONST.EDID_VERTICAL_FREQ_60HZ;
            }
            var isContains50Hz = EdidData.kEdid_Detailed_timing_50hz.Any(s => s.SequenceEqual(detailedTiming));
            if (isContains50Hz)
            {
                return CONST.EDID_VERTICAL_FREQ_50HZ;
            }

            // A timing absent from both tables raises KeyNotFoundException, which
            // EDIDParameterDtoValidater turns into false.
            throw new KeyNotFoundException();
        }
    }
}
