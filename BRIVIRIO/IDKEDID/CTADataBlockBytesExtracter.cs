/*
 * Gathers every CTA data block of the requested type from the parsed EDID and joins their raw
 * bytes in block order, so an empty array means none was found.
 */
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.IDKEDID
{
    internal class CTADataBlockBytesExtracter
    {
        public static byte[] Extractor(EDIDBlock edidBlock, Type type)
        {
            var blocks = edidBlock.CTA.DataBlock.GetBlocks(type);
            var list = new List<byte>();
            foreach (var bytes in from s in blocks.ToList()
                                  select s.ToBytes())
            {
                list.AddRange(bytes);
            }
            return list.ToArray();
        }

    }
}
