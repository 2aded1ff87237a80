using EDIDBasicApp.Properties;

namespace BRIVIRIO.EDIDView;

/// <summary>
/// The messages of the EDID settings: a value the unit or the program refused, and a CTA block
/// that has no room left.
/// </summary>
public static class EDIDSettingsMessageBox
{
    public static void ShowIllegalValueMessage()
    {
        MessageBox.Show(Resources.IllegalValue, Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public static void ShowBlockOverMessage()
    {
        MessageBox.Show(Resources.BlockOver, Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}
