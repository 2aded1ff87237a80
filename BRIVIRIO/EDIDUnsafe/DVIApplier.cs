/*
 * Switches the EDID to DVI form. It dispatches the all-zero DVI header to the CTA header path,
 * then serializes the EDID and reloads those bytes through a new EDIDLoader on the same
 * dispatcher.
 */
using ValnoLio;

namespace BRIVIRIO.EDIDUnsafe
{
    public class DVIApplier
    {
        private EDIDBlock EDID { get; set; }
        private Dispatcher Dispatcher { get; set; }
        public DVIApplier(EDIDBlock edidBlock, Dispatcher dispatcher)
        {
            EDID = edidBlock;
            Dispatcher = dispatcher;
        }

        public void ApplyDVI()
        {
            var path = "EDID,CTABlock,Header";
            var value = CTABlockHeader.DVI;
            Dispatcher.Dispatch(path, value);
            
            var loader = new EDIDLoader(EDID, Dispatcher);
            loader.Load(EDID.ToBytes());
        }
    }
}
