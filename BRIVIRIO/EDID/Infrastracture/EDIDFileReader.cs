/*
 * Loads EDID bytes from one of three file kinds, chosen by the file name: a text command file, a
 * raw binary dump, or otherwise the DATAOBJ XML format through the obsolete EDIDEditorFileReader.
 * The text and binary paths accept only 128 or 256 bytes and report bad content as
 * FileFormatException. The XML path returns whatever its blocks decode to.
 */
using System.IO;
using BRIVIRIO.EDID.Application;
using BRIVIRIO.EDID.Command;

namespace BRIVIRIO.EDID.Infrastracture
{
    public class EDIDFileReader
    {
        public byte[] Read(string fileName)
        {
            // Contains matches anywhere in the name, so "edid.txt.bin" takes the text path. The
            // match is case-sensitive, so a ".TXT" name falls through to XML.
            if (fileName.Contains(".txt"))
                return ReadToBRIVIRIO(fileName);

            if (fileName.Contains(".bin"))
                return ReadToBinary(fileName);

            return ReadToQuantum(fileName);
        }

        private byte[] ReadToBRIVIRIO(string fileName)
        {
            byte[] bytes = null;

            using (StreamReader reader = new StreamReader(fileName))
            {
                // Only the first line is converted, and any later lines are ignored.
                string text = reader.ReadLine();

                bytes = TextToBytes(text);
            }

            return bytes;
        }

        private byte[] ReadToBinary(string fileName)
        {
            List<byte> bytes = new List<byte>();

            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (BinaryReader binaryReader = new BinaryReader(fileStream))
            {
                while (fileStream.Position < fileStream.Length)
                {
                    byte value = binaryReader.ReadByte();

                    bytes.Add(value);
                }
            }

            // A 127-byte or 300-byte file is rejected here.
            if (bytes.Count != 128 && bytes.Count != 256)
                throw new FileFormatException();

            return bytes.ToArray();
        }

        private byte[] ReadToQuantum(string fileName)
        {
            return EDIDEditorFileReader.Read(fileName);
        }

        private byte[] TextToBytes(string fileText)
        {
            byte[] edidBlock = null;

            try
            {
                if (fileText == string.Empty)
                    throw new FileFormatException();

                edidBlock = EditEDIDResponse.ConvertToBytes(fileText);

                if (edidBlock == null)
                    throw new FileFormatException();

                if (edidBlock.Length != 128 && edidBlock.Length != 256)
                    throw new FileFormatException();

                return edidBlock;
            }
            catch (FormatException)
            {
                throw new FileFormatException();
            }
        }

        private EDIDEditorFileReader EDIDEditorFileReader { get; } = new EDIDEditorFileReader();
    }
}
