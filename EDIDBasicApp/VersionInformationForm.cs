/*
 * A dialog that asks a unit for its model and firmware version, using the connection settings read
 * from the saved settings file when the form is made. For a LAN connection the host and port boxes
 * start at the search range's start address and port and can be edited; for a serial connection
 * they are disabled and the COM port is shown instead. LoadVersion builds a client from these
 * values, clears both labels and runs LoadVersionProcess, whose success callback parses the reply
 * into the labels. Closing the form calls the optional updateDisplay callback.
 */
using BRIVIRIO;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.IO;

namespace EDIDBasicApp;

/// <summary>
/// Shows the model and firmware version of the unit at the saved connection settings (the first
/// address of the LAN range, or the serial line).
/// </summary>
internal class VersionInformationForm : Form
{
    private readonly TextBox txtHostName = new TextBox { Name = "txtHostName", Location = new Point(120, 10), Width = 140 };
    /// <summary>
    /// NumericUpDown's default Maximum is 100, so it is raised to 65535 to fit any TCP port;
    /// without it, setting Value to a larger saved port would throw.
    /// </summary>
    private readonly NumericUpDown numPort = new NumericUpDown { Name = "numPort", Maximum = 65535, Location = new Point(270, 10), Width = 80 };
    private readonly Button btnGet = new Button { Name = "btnGet", Text = "Get", Location = new Point(360, 9) };
    private readonly Label lblModel = new Label { Name = "lblModel", Location = new Point(120, 45), AutoSize = true };
    private readonly Label lblFirmware = new Label { Name = "lblFirmware", Location = new Point(120, 75), AutoSize = true };

    private Action UpdateDisplay { get; }
    private DestinationSearchSettings Settings { get; }

    public VersionInformationForm(Action updateDisplay)
    {
        UpdateDisplay = updateDisplay;
        Settings = EDIDConfiguratorReader.Read(ProgramFile.ConnectionSettingsFile).GetSettings();
        Text = "Version information";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = false;
        ClientSize = new Size(450, 110);
        // The first label names the target: "Unit" for LAN, otherwise the COM port, such as COM3
        // when ComPort is 3.
        Controls.AddRange(new Control[] { txtHostName, numPort, btnGet, lblModel, lblFirmware,
            new Label { Text = Settings.ConnectionType == ConnectionType.LAN ? "Unit" : $"COM{Settings.RSConnectionSettings.ComPort}", Location = new Point(10, 13), AutoSize = true },
            new Label { Text = "Model", Location = new Point(10, 45), AutoSize = true },
            new Label { Text = "Firmware", Location = new Point(10, 75), AutoSize = true } });
        txtHostName.Text = Settings.LANSearchSettings.StartIpAddress;
        numPort.Value = Settings.LANSearchSettings.LANPort;
        // Only LAN uses host and port; for serial the boxes are disabled, but LoadVersion still
        // passes their values in the LAN part of the settings.
        txtHostName.Enabled = numPort.Enabled = Settings.ConnectionType == ConnectionType.LAN;
        btnGet.Click += (sender, e) => LoadVersion();
        // The null-conditional call lets the form be built without a callback, as in new
        // VersionInformationForm(null).
        FormClosed += (sender, e) => UpdateDisplay?.Invoke();
    }

    /// <summary>
    /// These expose the labels so a caller can check the result after LoadVersion; both are empty
    /// while no reply has been parsed.
    /// </summary>
    public string ModelText => lblModel.Text;
    public string FirmwareText => lblFirmware.Text;

    /// <summary>
    /// Asks the unit for its version, with the NJR-series command when the unit does not know the
    /// standard one.
    /// </summary>
    public void LoadVersion()
    {
        // A new client is made on each call, with sockets and serial ports taken from pools keyed
        // by the application's product name.
        var client = new BRIVIRIOClient(SocketPool.GetSocketPool(Application.ProductName), SerialPortPool.GetSerialPortPool(Application.ProductName));
        // The connection type and serial settings come from the saved file, and only the host and
        // port come from the boxes; Trim drops any spaces typed around the host.
        client.ChangeConnectionSetting(new ConnectionSettings(Settings.ConnectionType, new LANConnectionSettings(txtHostName.Text.Trim(), (int)numPort.Value), Settings.RSConnectionSettings));
        // Clearing first means a failed query leaves both labels empty instead of showing the
        // previous unit's values.
        lblModel.Text = lblFirmware.Text = string.Empty;
        // The first callback gets the reply on success; the failure callback ignores its result
        // and only shows the communication message.
        new LoadVersionProcess(client, ShowVersion, result => EDIDConfiguratorMessageBox.ShowCommunicationMessage()).UpdateVersionInformation();
    }

    private void ShowVersion(MessageResult result)
    {
        try
        {
            // Parse reports a reply it cannot read with ArgumentException, caught below; the
            // labels then stay empty, as LoadVersion left them.
            var version = VersionInfomationCommand.Parse(result.Message);
            lblModel.Text = version.Model.ToID();
            lblFirmware.Text = version.FirmwareVersion;
        }
        catch (ArgumentException)
        {
            EDIDConfiguratorMessageBox.ShowCommunicationMessage();
        }
    }
}
