/*
 * Writes EDID bytes, with their title and caption, in the DATAOBJ XML format that
 * EDIDEditorFileReader2 reads. An INFO element holding NAME and CAPTION sits between HEADER and
 * DATA, and BLOCK0 and BLOCK1 carry the first and second 128 bytes as uppercase hex text.
 */
using System.Xml.Linq;
using BRIVIRIO.EDID.Application;

namespace BRIVIRIO.EDID.Infrastracture
{
    public class EDIDEditorFileWriter2
    {
        /// <summary>
        /// The target directory must already exist, because Write creates none.
        /// </summary>
        public void Write(string fileName, byte[] bytes, BaseEdidInfo info)
        {
            XElement block0 = new XElement("BLOCK0");
            XElement block1 = new XElement("BLOCK1");

            block0.SetValue(BytesToBlock(bytes.Take(128).ToArray()));
            block1.SetValue(BytesToBlock(bytes.Skip(128).Take(128).ToArray()));

            XDocument xDocument = new XDocument(
                new XDeclaration("1.0", "utf-8", "no"),
                new XElement("DATAOBJ",
                    new XElement("HEADER",
                        new XAttribute("TYPE", "DID"),
                        new XAttribute("VERSION", "1.0")
                    ),
                    new XElement("INFO",
                        new XElement("NAME", info.Title),
                        new XElement("CAPTION", info.Caption)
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
                // Each byte becomes two uppercase hex digits: 10 gives "a", which padding and
                // ToUpper turn into "0A", and 255 gives "FF".
                text += Convert.ToString(b, 16).PadLeft(2, '0').ToUpper();
            }

            return text;
        }

        private void IfNeedCreateDirectory(string fileName)
        {
            string path = Path.GetDirectoryName(fileName);

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }
    }
}
