using ValnoLio;

namespace BRIVIRIO.EDIDUnsafe
{
    public class EDIDBlockConverter
    {
        public static EDIDBlock Convert(byte[] edid)
        {
            var dispatcher = new Dispatcher();
            var eDIDBlock = EDIDBlock.Create();

            // Must run before Load, so every item is registered with the dispatcher that the
            // loader uses.
            eDIDBlock.Subscribe(null, dispatcher);

            // dispatcherを買えるだけでステートは更新できる
            var loader = new EDIDLoader(eDIDBlock, dispatcher);
            loader.Load(edid);
            return eDIDBlock;
        }
    }
}
