using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.IDKEDID
{
    internal partial class ResolutionExtractor
    {
        /// <summary>
        /// The short video descriptors of every video data block, without the block headers.
        /// </summary>
        private byte[] ExtractVICs(byte[] edid)
        {
            return EDIDBlockConverter.Convert(edid).CTA.DataBlock.GetBlocks(typeof(VideoDataBlock))
                .SelectMany(s => s.ToBytes().Skip(1))
                .ToArray();
        }
    }
}
