using BRIVIRIO.IDKEDID;
using ValnoLio;
using ValnoLio.Generic;

namespace EDIDBasicApp;

/// <summary>
/// Makes a new EDID: starts from the generated default and is set with the basic panel on its own
/// store.
/// </summary>
internal class SimpleEdidForm : Form
{
    private readonly EDIDBasicPanel basicPanel = new EDIDBasicPanel { Location = new Point(0, 0) };
    private readonly Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK };
    private readonly Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

    public Store<byte[]> EdidStore { get; }

    public SimpleEdidForm()
    {
        var edid = new byte[256];
        BRIVIRIOEdid.MakeEdidData(ref edid);
        var dispatcher = new Dispatcher();
        EdidStore = new Store<byte[]>("1", edid, dispatcher);
        basicPanel.Subscribe(new StoreDispatcherPair<byte[]>(EdidStore, dispatcher));

        Text = "New EDID";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = false;
        ClientSize = new Size(basicPanel.Width, basicPanel.Height + 40);
        btnOK.Location = new Point(ClientSize.Width - 180, basicPanel.Height + 8);
        btnCancel.Location = new Point(ClientSize.Width - 90, basicPanel.Height + 8);
        Controls.AddRange(new Control[] { basicPanel, btnOK, btnCancel });
        AcceptButton = btnOK;
        CancelButton = btnCancel;
    }

    /// <summary>
    /// OK hands the EDID to onClosed; Cancel hands nothing.
    /// </summary>
    public static void Show(Action<byte[]> onClosed)
    {
        using var form = new SimpleEdidForm();
        if (form.ShowDialog() == DialogResult.OK)
        {
            onClosed(form.EdidStore.GetValue());
        }
    }
}
