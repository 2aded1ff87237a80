/*
 * Loads one EDID file and sends its bytes to the dispatcher on path "1". An .xml file is first
 * tried as a serialized CopyEdid. Any other file, or XML that fails that read, goes to the raw
 * EDID file reader.
 */
namespace EDIDBasicApp
{
    using System.IO;

    using BRIVIRIO.EDID.Application;
    using BRIVIRIO.EDID.Infrastracture;

    using ValnoLio;

    class EdidBasicAppFileLoader
    {
        Dispatcher Dispatcher { get; set; }
        CopyEdidReader CopyEdidReader { get; set; } = new CopyEdidReader();
        EDIDFileReader Reader { get; set; } = new EDIDFileReader();

        public EdidBasicAppFileLoader(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }

        public void Load(string path)
        {
            if (TryLoadAsEdidBank(path)) { return; }

            var edidBytes = Reader.Read(path);

            Dispatch(edidBytes);
        }

        bool TryLoadAsEdidBank(string path)
        {
            var extension = Path.GetExtension(path);
            // The comparison is case-sensitive, so a file ending in .XML skips the bank read and
            // goes straight to the raw reader.
            if (extension != ".xml") { return false; }

            var copyEdid = CopyEdidReader.Read(path);
            if (copyEdid == null) { return false; }

            Dispatch(copyEdid!.Edid);

            return true;
        }

        void Dispatch(byte[] edidBytes)
        {
            Dispatcher.Dispatch("1", edidBytes);
        }
    }
}
