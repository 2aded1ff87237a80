/*
 * Writes EDID bytes as a bank XML file, a raw binary file or a model-specific command file through
 * one EDIDFileWriter. Every method returns Completed once the writer call has returned.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.EDID.Infrastracture;
using System;
using System.IO;
using BRIVIRIO;
using EDIDBasicApp.Properties;
using BRIVIRIO.EDIDConfigurator;

namespace EDIDBasicApp;

internal class WriteFileAction
{
    private EDIDFileWriter Writer { get; } = new();

    private string InitialDirectory => Settings.Default.EdidBankDirectory;

    public WriteFileActionResult WriteToXmlFile(byte[] edid, BaseEdidInfo info)
    {
        // The "B" format wraps the GUID in braces, giving a name like BaseEDID{…}.xml inside the
        // bank folder. A fresh GUID on each call means no existing bank file is overwritten.
        var defaultFileName = Path.Combine(Properties.Settings.Default.EdidBankDirectory,
            "BaseEDID" + Guid.NewGuid().ToString("B") + ".xml");

        var result = WriteToXmlFile(defaultFileName, edid, info);

        return result;
    }

    public WriteFileActionResult WriteToXmlFile(string fileName, byte[] edid, BaseEdidInfo info)
    {
        Writer.Write2(fileName, edid, info);

        return WriteFileActionResult.Completed;
    }

    public WriteFileActionResult WriteToBinaryFile(string fileName, byte[] edid)
    {
        Writer.WriteByte(fileName, edid);

        return WriteFileActionResult.Completed;
    }

    public WriteFileActionResult WriteToCommandFile(string fileName, ProductModel model, int number,
        byte[] edid)
    {
        // The writer takes the EDID before the number, the reverse of this method's parameter
        // order.
        Writer.WriteCommand(fileName, model, edid, number);

        return WriteFileActionResult.Completed;
    }
}
