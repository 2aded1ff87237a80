/*
 * Validates a raw EDID byte array and then fills the given EDIDBlock through two loaders that
 * share one dispatcher. Invalid input throws ByteConvertException before any loader runs; a
 * 128-byte array loads only the base block, and a 256-byte array also loads the CTA extension.
 */
using BRIVIRIO.EDIDUnsafe.Loader;
using ValnoLio;

namespace BRIVIRIO.EDIDUnsafe
{
    public class EDIDLoader
    {
        private BaseBlockLoader BaseBlockLoader { get; init; }
        private CTABlockLoader CTABlockLoader { get; init; }
        private EdidValidater EdidValidater { get; set; } = new EdidValidater();

        public EDIDLoader(EDIDBlock edid, Dispatcher dispatcher)
        {
            BaseBlockLoader = new BaseBlockLoader(edid, dispatcher);
            CTABlockLoader = new CTABlockLoader(edid, dispatcher);
        }

        public void Load(byte[] edidBytes)
        {
            ByteConvertError error = EdidValidater.ValidateEDIDBytes(edidBytes);
            if (error != null)
            {
                throw new ByteConvertException(error);
            }

            BaseBlockLoader.Load(edidBytes);
            if (edidBytes.Length != 256)
            { return; }

            CTABlockLoader.Load(edidBytes);
        }

    }
}
