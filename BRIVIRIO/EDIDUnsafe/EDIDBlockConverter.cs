/*
 * Turns raw EDID bytes into a populated EDIDBlock. It subscribes a fresh block tree to a new
 * dispatcher, then has EDIDLoader load the bytes through that dispatcher.
 */
using ValnoLio;

namespace BRIVIRIO.EDIDUnsafe
{
    public class EDIDBlockConverter
    {
        public static EDIDBlock Convert(byte[] edid)
        {
            var dispatcher = new Dispatcher();
            var edidBlock = EDIDBlock.Create();

            edidBlock.Subscribe(null, dispatcher);

            // dispatcherを買えるだけでステートは更新できる
            var loader = new EDIDLoader(edidBlock, dispatcher);
            loader.Load(edid);
            return edidBlock;
        }
    }
}
