/*
 * Reads an XML file whose DATAOBJ root holds a DATA element with a hex-text BLOCK0 and an optional
 * BLOCK1, and returns the decoded bytes of both blocks in that order. Read throws
 * FileFormatException when DATAOBJ, DATA or BLOCK0 is absent, and BlockToBytes turns each pair of
 * hex characters into one byte.
 */
using System.Xml.Linq;
using System.IO;
using BRIVIRIO.EDID.Command;

namespace BRIVIRIO.EDID.Infrastracture
{
    [Obsolete]
    public class EDIDEditorFileReader
    {
        public byte[] Read(string fileName)
        {
            XElement root = XDocument.Load(fileName).Element("DATAOBJ");

            if (root == null)
                throw new FileFormatException();

            XElement dataElement = root.Element("DATA");

            if (dataElement == null)
                throw new FileFormatException();

            List<byte> bytes = new List<byte>();

            XElement block0 = dataElement.Element("BLOCK0");

            if (block0 == null)
                throw new FileFormatException();

            string block0Value = block0.Value;

            bytes.AddRange(BlockToBytes(block0Value));

            // BLOCK1 is optional, so a file without it returns only BLOCK0's bytes.
            if (dataElement.Element("BLOCK1") == null)
                return bytes.ToArray();

            string block1Value = dataElement.Element("BLOCK1").Value;

            bytes.AddRange(BlockToBytes(block1Value));

            return bytes.ToArray();
        }

        private byte[] BlockToBytes(string block)
        {
            List<byte> bytes = new List<byte>();

            string byteText = string.Empty;

            // Characters are taken two at a time, so "00FF" gives 0x00 then 0xFF, and an unpaired
            // final character is dropped.
            for (int index = 0; index <= block.Length - 1; index++)
            {
                byteText += block[index];

                if (byteText.Length == 2)
                {
                    // The pair is parsed as base-16, which gives a value from 0 to 255, and the
                    // first byte of that int is kept.
                    bytes.Add(BitConverter.GetBytes(Convert.ToInt32(byteText, 16)).First());
                    byteText = string.Empty;
                }
            }

            return bytes.ToArray();
        }
    }
}
