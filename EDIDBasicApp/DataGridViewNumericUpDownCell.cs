namespace EDIDBasicApp;

/// <summary>
/// A decimal cell edited with DataGridViewNumericUpDownEditingControl. It derives from
/// DataGridViewCell, not DataGridViewTextBoxCell, because Mono gives a text box cell its text box
/// editor whatever EditType says.
/// </summary>
internal class DataGridViewNumericUpDownCell : DataGridViewCell
{
    public override Type EditType => typeof(DataGridViewNumericUpDownEditingControl);

    public override Type ValueType => typeof(decimal);

    public override Type FormattedValueType => typeof(decimal);

    public override object DefaultNewRowValue => 1m;

    public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
    {
        base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
        if (DataGridView.EditingControl is DataGridViewNumericUpDownEditingControl control)
        {
            // The control reports its changes to the grid, so the grid must be known first.
            control.EditingControlDataGridView = DataGridView;
            control.Value = Value is decimal value ? Math.Max(control.Minimum, Math.Min(control.Maximum, value)) : control.Minimum;
        }
    }

    public override void DetachEditingControl()
    {
        base.DetachEditingControl();
        // Mono leaves the editor of an ended edit on the grid, where it would show a number the
        // cell does not hold; hidden, it comes back when the next edit begins.
        DataGridView.EditingControl.Visible = false;
    }

    protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
    {
        var selected = (cellState & DataGridViewElementStates.Selected) != 0;
        using (var back = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
        {
            graphics.FillRectangle(back, cellBounds);
        }
        PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
        TextRenderer.DrawText(graphics, formattedValue?.ToString(), cellStyle.Font, cellBounds, selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
    }
}
