/*
 * Reads an EDID file with EDIDFileReader and passes its bytes to Dispatcher.Dispatch with "1". If
 * reading throws, nothing is dispatched.
 */
using BRIVIRIO.EDID.Application;
using ValnoLio;

namespace BRIVIRIO.EDID.Infrastracture
{
    public class EDIDFileLoader
    {
        private Dispatcher Dispatcher { get; set; }

        private EDIDFileReader Reader { get; set; } = new EDIDFileReader();

        public EDIDFileLoader(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }

        public void Load(string fileName)
        {
            var edid = Reader.Read(fileName);

            Dispatcher.Dispatch("1", edid);
        }
    }
}
