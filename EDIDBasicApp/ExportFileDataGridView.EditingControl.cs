using BRIVIRIO.IO;

namespace EDIDBasicApp;

partial class ExportFileDataGridView
{
    /// <summary>
    /// The file-name editor takes no character that a file name cannot hold.
    /// </summary>
    private void ShowEditingControl(object? sender, DataGridViewEditingControlShowingEventArgs e)
    {
        if (e.Control is TextBox textBox)
        {
            textBox.KeyPress -= RejectInvalidFileNameChar;
            textBox.KeyPress += RejectInvalidFileNameChar;
        }
    }

    private void RejectInvalidFileNameChar(object? sender, KeyPressEventArgs e)
    {
        e.Handled = !char.IsControl(e.KeyChar) && !FileHelper.IsValidFileName(e.KeyChar.ToString());
    }
}
