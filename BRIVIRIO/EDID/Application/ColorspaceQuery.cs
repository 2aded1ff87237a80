/*
 * Reads the stored EDID bytes and reports which colour encodings they declare. RGB comes from the
 * display type in the base block. YCbCr 4:4:4 and 4:2:2 come from the CTA header support flags.
 * YCbCr 4:2:0 comes from the presence of CTA 4:2:0 data blocks.
 */
using BRIVIRIO.EDIDUnsafe;
using ValnoLio;
using ValnoLio.Generic;

namespace BRIVIRIO.EDID.Application
{
    public class ColorspaceDto
    {
        public bool RGB { get; init; }
        public bool YCbCr444 { get; init; }
        public bool YCbCr422 { get; init; }
        public bool YCbCr420 { get; init; }
        /// <summary>
        /// True only when 4:2:0 is set and neither 4:4:4 nor 4:2:2 is set; RGB does not affect it.
        /// </summary>
        public bool IsYCbCr420 { get { return !YCbCr444 && !YCbCr422 && YCbCr420; } }

        public ColorspaceDto(bool rgb, bool yCbCr444, bool yCbCr422, bool yCbCr420)
        {
            RGB = rgb;
            YCbCr444 = yCbCr444;
            YCbCr422 = yCbCr422;
            YCbCr420 = yCbCr420;
        }
    }

    public class ColorspaceQuery
    {
        private Store<byte[]> EdidStore { get; set; }

        public ColorspaceQuery(Store<byte[]> edidStore)
        {
            EdidStore = edidStore;
        }

        public ColorspaceDto GetColorspace()
        {
            var edidBlock = EDIDBlockConverter.Convert(EdidStore.GetValue());

            bool rgb = ((BasicDisplayParameter)edidBlock.Base.BasicDisplayParametersBlock.GetValue("EDID,BaseBlock,BasicDisplayParameter")).FeatureSupport.DisplayType == DisplayType.RGB888;
            bool ycbcr444 = ((CTABlockHeader)edidBlock.CTA.HeaderBlock.GetValue("EDID,CTABlock,Header")).Support.YCbCr444;
            bool ycbcr422 = ((CTABlockHeader)edidBlock.CTA.HeaderBlock.GetValue("EDID,CTABlock,Header")).Support.YCbCr422;
            bool ycbcr420 = false;
            var blocks = edidBlock.CTA.DataBlock.GetBlocks(typeof(YCbCr420CapabilityMapDataBlock));
            if (0 < blocks.Count)
            {
                ycbcr420 = true;
            }

            // A 4:2:0 video data block overrides the header flags, so the result then reports
            // 4:2:0 alone and IsYCbCr420 is true.
            var ycbcr420Data = edidBlock.CTA.DataBlock.GetBlocks(typeof(YCbCr420VideoDataBlock));
            if (0 < ycbcr420Data.Count)
            {
                ycbcr444 = false;
                ycbcr422 = false;
                ycbcr420 = true;
            }

            return new ColorspaceDto(rgb, ycbcr444, ycbcr422, ycbcr420);
        }
    }
}
