/*
 * Reads the DATAOBJ XML format into a BaseEdid that carries the decoded bytes, the INFO title and
 * caption, the file's last write time and its path. ValidateFormat returns the DATA element only
 * after confirming that DATAOBJ, DATA and BLOCK0 exist, which is why GetEdidBytes can read BLOCK0
 * without a null test. GetInfo looks up DATAOBJ again and falls back to empty values when INFO or
 * its children are missing.
 */
using System.Xml.Linq;
using System.IO;
using BRIVIRIO.EDID.Application;

namespace BRIVIRIO.EDID.Infrastracture
{
    public class EDIDEditorFileReader2
    {
        public BaseEdid Read(string fileName)
        {
            XDocument xDocument = XDocument.Load(fileName);

            XElement dataElement = null;

            if (!ValidateFormat(xDocument, out dataElement))
                throw new FileFormatException();

            byte[] bytes = GetEdidBytes(dataElement);

            BaseEdidInfo info = GetInfo(xDocument);

            DateTime lastWriteTime = File.GetLastWriteTime(fileName);

            return new BaseEdid(bytes, info, lastWriteTime, fileName);
        }

        private byte[] GetEdidBytes(XElement data)
        {
            var bytes = new List<byte>();

            var block0Value = data.Element("BLOCK0").Value;

            bytes.AddRange(BlockToBytes(block0Value));

            // BLOCK1 is optional, so without it only BLOCK0's bytes are returned.
            if (data.Element("BLOCK1") == null)
                return bytes.ToArray();

            var block1Value = data.Element("BLOCK1").Value;

            bytes.AddRange(BlockToBytes(block1Value));

            return bytes.ToArray();
        }

        private BaseEdidInfo GetInfo(XDocument xDocument)
        {
            var infoElement = xDocument.Element("DATAOBJ").Element("INFO");

            // A missing INFO element is not an error, so files from EDIDEditorFileWriter, which
            // writes no INFO, still load with BaseEdidInfo.Empty.
            if (infoElement == null)
                return BaseEdidInfo.Empty;

            XElement nameElement = infoElement.Element("NAME");

            string title = nameElement != null ? nameElement.Value : string.Empty;

            XElement captionElement = infoElement.Element("CAPTION");

            string caption = captionElement != null ? captionElement.Value : string.Empty;

            return new BaseEdidInfo(title, caption);
        }

        private bool ValidateFormat(XDocument xDocument, out XElement data)
        {
            XElement dataObj = xDocument.Element("DATAOBJ");

            if (dataObj == null)
            {
                data = null;
                return false;
            }

            data = dataObj.Element("DATA");

            if (data == null)
                return false;

            if (data.Element("BLOCK0") == null)
                return false;

            return true;
        }

        private byte[] BlockToBytes(string block)
        {
            List<byte> bytes = new List<byte>();

            string byteText = string.Empty;

            // Characters pair up into hex bytes, for example "1A2B" gives 0x1A then 0x2B. An
            // unpaired final character is dropped, and a non-hex pair makes Convert.ToInt32 throw
            // FormatException.
            for (int index = 0; index <= block.Length - 1; index++)
            {
                byteText += block[index];

                if (byteText.Length == 2)
                {
                    bytes.Add(BitConverter.GetBytes(Convert.ToInt32(byteText, 16)).First());
                    byteText = string.Empty;
                }
            }

            return bytes.ToArray();
        }
    }
}
