/*
 * Provides one write method per output format. Write2 and Write produce DATAOBJ XML through
 * EDIDEditorFileWriter2 and EDIDEditorFileWriter, WriteByte dumps the raw bytes, and WriteCommand
 * saves one line built by EditEDIDCommand.CreateSendCommand. The binary and command files are
 * replaced if they already exist.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.EDID.Command;
using System.IO;

namespace BRIVIRIO.EDID.Infrastracture
{
    public class EDIDFileWriter
    {
        public void Write2(string fileName, byte[] edid, BaseEdidInfo info)
        {
            EDIDEditorFileWriter2.Write(fileName, edid, info);
        }

        /// <summary>
        /// This uses the byte overload, which does not create missing directories.
        /// </summary>
        public void Write(string fileName, byte[] edid)
        {
            EDIDEditorFileWriter.Write(fileName, edid);
        }

        public void WriteByte(string fileName, byte[] edid)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
            using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
            {
                binaryWriter.Write(edid);
            }
        }

        public void WriteCommand(string fileName, ProductModel model, byte[] edid, int number)
        {
            using (StreamWriter streamWriter = new StreamWriter(fileName))
            {
                string text = EditEDIDCommand.CreateSendCommand(model, edid, number);

                streamWriter.WriteLine(text);
            }
        }

        private EDIDEditorFileWriter EDIDEditorFileWriter { get; } = new EDIDEditorFileWriter();

        private EDIDEditorFileWriter2 EDIDEditorFileWriter2 { get; } = new EDIDEditorFileWriter2();
    }
}
