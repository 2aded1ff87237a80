/*
 * Shows the app's modal error and warning boxes, each captioned with the application name from
 * resources.
 */
using System.Windows.Forms;
using BRIVIRIO.EDIDUnsafe;
using System;
using EDIDBasicApp.Properties;

namespace EDIDBasicApp;

internal static class EDIDBasicAppMessageBox
{
    public static void ShowFileNameErrorMessage()
    {
        MessageBox.Show(Resources.IllegalValue,
            Resources.ApplicationName,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public static void ShowEdidByteErrorMessage(ByteConvertException ex)
    {
        // The byte positions carried by the exception are appended, joined by commas. For example,
        // positions 3 and 17 give "(Byte Numer:3,17)".
        MessageBox.Show(
            Resources.IllegalValue + "(Byte Numer:" + string.Join(",", ex.Error.Positions) + ")",
            Resources.ApplicationName,
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    public static DialogResult ShowWarningNotSaving()
    {
        // The caller must check the result; only OK or Cancel can come back.
        return MessageBox.Show(Resources.WarningNotSaving, Resources.ApplicationName,
            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
    }
}
