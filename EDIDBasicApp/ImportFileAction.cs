/*
 * Lets the user choose an EDID file and copies it into the EDID bank as an XML file. The file name
 * without its extension becomes the stored name. A ByteConvertException from reading shows the bad
 * byte positions, while other exceptions propagate to the caller.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.EDIDUnsafe;
using BRIVIRIO.IO;
using System.IO;
using System.Windows.Forms;
using EDIDBasicApp.Properties;

namespace EDIDBasicApp;

internal class ImportFileAction
{
    private EDIDFileReader Reader { get; } = new();

    private WriteFileAction WriteFileAction { get; } = new();

    public ImportFileAction()
    {
    }

    public void Import()
    {
        var dialog = new OpenFileDialog
        {
            FilterIndex = 2,
            RestoreDirectory = true,
            InitialDirectory = Properties.Settings.Default.ImportFileDirectory
        };

        try
        {
            // Cancelling the dialog leaves the settings and the bank untouched.
            if (dialog.ShowDialog() != DialogResult.OK) return;

            // The folder is saved before the name is validated, so even a rejected file updates
            // the remembered import folder.
            Properties.Settings.Default.ImportFileDirectory = Path.GetDirectoryName(dialog.FileName)!;
            Properties.Settings.Default.Save();

            if (!FileHelper.IsValidFileName(dialog.FileName))
            {
                EDIDBasicAppMessageBox.ShowFileNameErrorMessage();
                return;
            }

            var edid = Reader.Read(dialog.FileName);
            var info = new BaseEdidInfo(Path.GetFileNameWithoutExtension(dialog.FileName), string.Empty);

            // The overload used here generates a new GUID-based file name, so repeated imports of
            // one file create separate bank entries.
            WriteFileAction.WriteToXmlFile(edid, info);
        }
        catch (ByteConvertException ex)
        {
            EDIDBasicAppMessageBox.ShowEdidByteErrorMessage(ex);
        }
    }
}
