/*
 * Buttons that open their own ContextMenuStrip directly below themselves when clicked, placed
 * relative to the form set in ParentForm; the click does nothing while that form is null. The
 * drop-down variant paints its own face, picking the hot look while the cursor is over it, centres
 * the text in the space left of a down arrow and draws the arrow at the right edge.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace EDIDBasicApp;
class ContextMenuButton : System.Windows.Forms.Button
{
    Form _ParentForm { get; set; } = null;
    public Form ParentForm
    {
        get { return _ParentForm; }
        set
        {
            _ParentForm = value;
        }
    }

    public ContextMenuStrip ContextMenuStrip { get; } = new ContextMenuStrip();

    public ContextMenuButton() 
    {
        SetEventHandler();
    }
    void SetEventHandler()
    {
        this.Click += (sender, e) =>
        {
            // Left and Bottom are in parent coordinates, so the bottom-left corner is converted to
            // screen and then to form client coordinates to place the menu just under the button.
            var screenPoint = this.Parent.PointToScreen(new Point(this.Left, this.Bottom));
            if (ParentForm == null)
                return;
            var formPoint = ParentForm.PointToClient(screenPoint);
            ContextMenuStrip.Show(ParentForm, formPoint);
        };
    }
}

class ContextMenuDropDownButton : ContextMenuButton
{
    protected override void OnPaint(PaintEventArgs pevent)
    {
        base.OnPaint(pevent);
        Rectangle clientRectangle = new Rectangle(0, 0, Width, Height);
        // The cursor and the bounds are both in parent coordinates, so Contains compares like with
        // like.
        Point cursor = this.Parent.PointToClient(Control.MousePosition);
        var boundsArea = new Rectangle(Left, Top, Width, Height);
        PushButtonState renderState = boundsArea.Contains(cursor) ? PushButtonState.Hot : PushButtonState.Normal;
        ButtonRenderer.DrawButton(pevent.Graphics, clientRectangle, renderState);
        var measureTextSize = pevent.Graphics.MeasureString(this.Text, this.Font);
        using var textBrush = new SolidBrush(ForeColor);
        // With Width 100 the text area is 100-16-4-4=76, centring the text at x=38; integer
        // division runs before the half text width is subtracted.
        pevent.Graphics.DrawString(Text, Font, textBrush, ((Width - ArrowWidth - ItemPadding.Left - ItemPadding.Right) / 2) - (measureTextSize.Width / 2), Height / 2 - (measureTextSize.Height / 2));
        var arrowRectangle = new Rectangle(clientRectangle.Right - ArrowWidth - ItemPadding.Left, Height / 2 - ArrowHeight / 2, this.ArrowWidth, this.ArrowHeight);
        ToolStripRenderer.DrawArrow(new ToolStripArrowRenderEventArgs(pevent.Graphics,
            null,
            arrowRectangle,
            this.ForeColor,
            ArrowDirection.Down
            )
        );
    }

    System.Windows.Forms.ToolStripRenderer ToolStripRenderer { get; set; } = new ToolStripProfessionalRenderer();
    int ArrowWidth { get; set; } = 16;
    int ArrowHeight { get; set; } = 16;
    Padding ItemPadding { get; } = new Padding(4,4,4,4);
}
