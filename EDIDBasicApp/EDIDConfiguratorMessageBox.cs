/*
 * Gives the app one public place for its read, write, export, communication and illegal-value
 * messages. All boxes except the illegal-value one are built here from resource strings with the
 * application name as caption.
 */
using System.Windows.Forms;
using BRIVIRIO.EDIDView;
using EDIDBasicApp.Properties;

namespace EDIDBasicApp;

public static class EDIDConfiguratorMessageBox
{
    public static void ShowIllegalValueMessage()
    {
        // This message comes from the shared settings message box rather than from this app's own
        // resources.
        EDIDSettingsMessageBox.ShowIllegalValueMessage();
    }

    public static void ShowCommunicationMessage()
    {
        // A communication failure uses the error icon, while the three completion messages use the
        // information icon.
        MessageBox.Show(Resources.CommunicationError, Resources.ApplicationName,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public static void ShowCompleteReadEdid()
    {
        MessageBox.Show(Resources.CompleteReadEDID, Resources.ApplicationName,
            MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    public static void ShowCompleteWriteEdid()
    {
        MessageBox.Show(Resources.CompleteWriteEDID, Resources.ApplicationName,
            MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    public static void ShowCompleteExportFile()
    {
        MessageBox.Show(Resources.CompleteExportFile, Resources.ApplicationName,
            MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
}
