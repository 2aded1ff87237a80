/*
 * Saves EDID bytes in the DATAOBJ XML format, with a DID HEADER and a DATA element that holds
 * BLOCK0 and BLOCK1 as uppercase hex text. The string overload creates any missing directory,
 * parses the command into hex parameters, and passes the resulting bytes to the byte overload,
 * which builds and saves the document.
 */
using System.Xml.Linq;

using BRIVIRIO.EDID.Command;

namespace BRIVIRIO.EDID.Infrastracture
{
    [Obsolete]
    public class EDIDEditorFileWriter
    {
        public void Write(string fileName, string brivirioCommand)
        {
            IfNeedCreateDirectory(fileName);

            var parameters = new string[512];

            StringFormat.ConvertCommandToParameters(brivirioCommand, ref parameters);

            // The first two parameters are skipped, and unfilled slots of the 512-entry array stay
            // null. Only the later hex values become bytes, for example "0A" becomes 10.
            byte[] bytes = parameters
                .Skip(2)
                .Where(s => s != null)
                .Select(s => Convert.ToByte(s, 16))
                .ToArray();

            Write(fileName, bytes);
        }

        public void Write(string fileName, byte[] bytes)
        {
            XElement block0 = new XElement("BLOCK0");
            XElement block1 = new XElement("BLOCK1");

            // With 200 bytes, BLOCK0 gets bytes 0–127 and BLOCK1 gets bytes 128–199. BLOCK1 is
            // written even when it is empty, and bytes past 256 are dropped.
            block0.SetValue(BytesToBlock(bytes.Take(128).ToArray()));
            block1.SetValue(BytesToBlock(bytes.Skip(128).Take(128).ToArray()));

            XDocument xDocument = new XDocument(
                new XDeclaration("1.0", "utf-8", "no"),
                new XElement("DATAOBJ",
                    new XElement("HEADER",
                        new XAttribute("TYPE", "DID"),
                        new XAttribute("VERSION", "1.0")
                    ),
                    new XElement("DATA",
                        block0, block1
                    )
                )
            );

            xDocument.Save(fileName);
        }

        private string BytesToBlock(byte[] bytes)
        {
            string text = string.Empty;

            foreach (byte b in bytes)
            {
                text += Convert.ToString(b, 16).PadLeft(2, '0').ToUpper();
            }

            return text;
        }

        private void IfNeedCreateDirectory(string fileName)
        {
            string path = Path.GetDirectoryName(fileName);

            if (path != string.Empty && !Directory.Exists(path))
                Directory.CreateDirectory(path);
        }
    }
}
