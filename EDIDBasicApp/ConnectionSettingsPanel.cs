/*
 * Builds the form for choosing how to reach units: a LAN port with a start and last IP address, or
 * a COM port with serial line settings. Data goes in and out only through the
 * DestinationSearchSettings property: the setter fills every control from a settings object, and
 * the getter builds a new object from what the controls show. The radio buttons decide which group
 * of controls is enabled. The getter reads both groups whatever the choice, so the settings of the
 * unused connection type are carried along rather than dropped.
 */
using System.IO.Ports;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.IO;

namespace EDIDBasicApp;

/// <summary>
/// Where to search for units: a LAN port and address range, or an RS-232C line.
/// </summary>
public class ConnectionSettingsPanel : UserControl
{
    /// <summary>
    /// optLAN and optRS sit in the same container, so checking one unchecks the other.
    /// </summary>
    private readonly RadioButton optLAN = new RadioButton { Text = "LAN", Location = new Point(8, 8), AutoSize = true, Checked = true };
    private readonly RadioButton optRS = new RadioButton { Text = "RS-232C", Location = new Point(340, 8), AutoSize = true };
    /// <summary>
    /// Minimum stays at the default 0, so the setter expects a stored LAN port from 0 to 65535;
    /// NumericUpDown throws for a value outside its range.
    /// </summary>
    private readonly NumericUpDown numPort = new NumericUpDown { Name = "numPort", Maximum = 65535, Location = new Point(120, 36), Width = 80 };
    private readonly TextBox txtStartIp = new TextBox { Name = "txtStartIp", Location = new Point(120, 66), Width = 140 };
    private readonly TextBox txtLastIp = new TextBox { Name = "txtLastIp", Location = new Point(120, 96), Width = 140 };
    private readonly NumericUpDown numComPort = new NumericUpDown { Name = "numComPort", Minimum = 1, Maximum = 256, Location = new Point(450, 36), Width = 80 };
    /// <summary>
    /// The getter casts SelectedItem directly, so each of these lists must have a selection before
    /// it is read; the Default assignment in the constructor provides one.
    /// </summary>
    private readonly ComboBox cmbBaudRate = new ComboBox { Name = "cmbBaudRate", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(450, 66), Width = 120 };
    private readonly ComboBox cmbDataBits = new ComboBox { Name = "cmbDataBits", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(450, 96), Width = 120 };
    private readonly ComboBox cmbParity = new ComboBox { Name = "cmbParity", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(450, 126), Width = 120 };
    private readonly ComboBox cmbStopBits = new ComboBox { Name = "cmbStopBits", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(450, 156), Width = 120 };

    public ConnectionSettingsPanel()
    {
        // The items are boxed ints, which lets the getter unbox them with (int) and lets Contains
        // in Select match a stored int of the same value.
        cmbBaudRate.Items.AddRange(new object[] { 4800, 9600, 19200, 38400, 57600, 115200 });
        cmbDataBits.Items.AddRange(new object[] { 7, 8 });
        cmbParity.Items.AddRange(Enum.GetValues(typeof(Parity)).Cast<object>().ToArray());
        // StopBits.None is not offered; if a stored value is None, Select appends it.
        cmbStopBits.Items.AddRange(new object[] { StopBits.One, StopBits.OnePointFive, StopBits.Two });
        Controls.AddRange(new Control[] { optLAN, optRS, numPort, txtStartIp, txtLastIp, numComPort, cmbBaudRate, cmbDataBits, cmbParity, cmbStopBits });
        // AddLabel places a label at (left + 20, top + 3). For example, "Port" lands at (28, 39),
        // beside numPort at x 120.
        AddLabel("Port", 36, 8);
        AddLabel("Start IP address", 66, 8);
        AddLabel("Last IP address", 96, 8);
        AddLabel("COM", 36, 340);
        AddLabel("Baud rate", 66, 340);
        AddLabel("Data bits", 96, 340);
        AddLabel("Parity", 126, 340);
        AddLabel("Stop bits", 156, 340);
        // Only optLAN needs a handler, because checking optRS unchecks optLAN and raises this
        // event.
        optLAN.CheckedChanged += (sender, e) => ChangeEnabledControls();
        Size = new Size(671, 180);
        // Runs the setter, so every combo box has a selection and the enabled state is right from
        // the start.
        DestinationSearchSettings = DestinationSearchSettings.Default;
    }

    public DestinationSearchSettings DestinationSearchSettings
    {
        // Text is trimmed so spaces around an address are not kept. An unboxing cast throws if a
        // combo box has no selection.
        get => new DestinationSearchSettings(
            optLAN.Checked ? ConnectionType.LAN : ConnectionType.RS,
            new DestinationLANSearchSettings((int)numPort.Value, txtStartIp.Text.Trim(), txtLastIp.Text.Trim()),
            new RSConnectionSettings((int)numComPort.Value, new SerialPortSettings((int)cmbBaudRate.SelectedItem, (int)cmbDataBits.SelectedItem, (Parity)cmbParity.SelectedItem, (StopBits)cmbStopBits.SelectedItem)));
        set
        {
            optLAN.Checked = value.ConnectionType == ConnectionType.LAN;
            optRS.Checked = !optLAN.Checked;
            numPort.Value = value.LANSearchSettings.LANPort;
            txtStartIp.Text = value.LANSearchSettings.StartIpAddress;
            txtLastIp.Text = value.LANSearchSettings.LastIpAddress;
            var serial = value.RSConnectionSettings;
            // A stored COM port below 1 is raised to the minimum; for example, 0 shows as COM1.
            numComPort.Value = Math.Max(numComPort.Minimum, serial.ComPort);
            Select(cmbBaudRate, serial.Settings.BaudRate);
            Select(cmbDataBits, serial.Settings.DataBits);
            Select(cmbParity, serial.Settings.Parity);
            Select(cmbStopBits, serial.Settings.StopBits);
            // Called directly because CheckedChanged does not fire when optLAN keeps its old
            // state.
            ChangeEnabledControls();
        }
    }

    /// <summary>
    /// A value the list lacks (a hand-edited settings file) is added to it.
    /// </summary>
    private static void Select(ComboBox comboBox, object value)
    {
        if (!comboBox.Items.Contains(value)) comboBox.Items.Add(value);
        comboBox.SelectedItem = value;
    }

    private void AddLabel(string text, int top, int left)
    {
        Controls.Add(new Label { Text = text, Location = new Point(left + 20, top + 3), AutoSize = true });
    }

    private void ChangeEnabledControls()
    {
        // Chained assignment: the LAN controls follow optLAN, and the serial controls get the
        // opposite.
        numPort.Enabled = txtStartIp.Enabled = txtLastIp.Enabled = optLAN.Checked;
        numComPort.Enabled = cmbBaudRate.Enabled = cmbDataBits.Enabled = cmbParity.Enabled = cmbStopBits.Enabled = !optLAN.Checked;
    }
}
