/*
 * Shows the EDID held in a shared byte-array store as one control per parameter, and turns each
 * user change into a call on an EDIDBasicAppController. Subscribe must run first: it keeps the
 * store, builds the controller from queries and updaters over that store, fills the controls, and
 * only then attaches the change handlers. Every handler goes through Change, which calls the
 * controller and then re-reads the whole store through UpdateDisplayAll. IsUpdating stops the
 * control events raised by that refill from writing back. An EDID that fails validation greys out
 * every control except the labels.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.EDIDView;
using BRIVIRIO.IDKEDID;
using ValnoLio.Generic;

namespace EDIDBasicApp;

/// <summary>
/// The basic mode: one control per EDID parameter of EDIDBasicAppController. A change goes to the
/// controller, and the panel then shows what the EDID holds.
/// </summary>
internal class EDIDBasicPanel : UserControl, IEdidSettingsControl
{
    /// <summary>
    /// The Format handlers in the constructor only change the displayed text; the items stay enum
    /// values, so the property getters can cast SelectedItem back.
    /// </summary>
    private readonly ComboBox cmbResolution = new ComboBox { Name = "cmbResolution", DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, Width = 200 };
    private readonly RadioButton optHDMI = new RadioButton { Name = "optHDMI", Text = "HDMI", AutoSize = true };
    private readonly RadioButton optDVI = new RadioButton { Name = "optDVI", Text = "DVI", AutoSize = true };
    private readonly ComboBox cmbFramerate = new ComboBox { Name = "cmbFramerate", DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, Width = 100 };
    private readonly ComboBox cmbDeepColor = new ComboBox { Name = "cmbDeepColor", DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, Width = 100 };
    private readonly CheckBox chkRGB = new CheckBox { Name = "chkRGB", Text = "RGB", AutoSize = true };
    private readonly CheckBox chkYCbCr444 = new CheckBox { Name = "chkYCbCr444", Text = "YCbCr 4:4:4", AutoSize = true };
    private readonly CheckBox chkYCbCr422 = new CheckBox { Name = "chkYCbCr422", Text = "YCbCr 4:2:2", AutoSize = true };
    private readonly CheckBox chkYCbCr420 = new CheckBox { Name = "chkYCbCr420", Text = "YCbCr 4:2:0", AutoSize = true };
    private readonly CheckBox chkHDR = new CheckBox { Name = "chkHDR", Text = "HDR", AutoSize = true };
    private readonly CheckBox chkScreenSizeAdjust = new CheckBox { Name = "chkScreenSizeAdjust", Text = "Screen size adjust", AutoSize = true };
    private readonly TextBox txtManufactureName = new TextBox { Name = "txtManufactureName", MaxLength = 3, Width = 60, CharacterCasing = CharacterCasing.Upper };
    private readonly TextBox txtProductCode = new TextBox { Name = "txtProductCode", MaxLength = 4, Width = 60, CharacterCasing = CharacterCasing.Upper };
    private readonly TextBox txtMonitorName = new TextBox { Name = "txtMonitorName", MaxLength = 13, Width = 140 };
    private readonly CheckBox chkAudio = new CheckBox { Name = "chkAudio", Text = "Audio", AutoSize = true };
    /// <summary>
    /// There are seven boxes, matched by index to AudioFormatNames, to the formats array in
    /// UpdateDisplayAll and to the argument order of EdidAudioFormat in the AudioFormat getter.
    /// </summary>
    private readonly ComboBox[] cmbAudioFormats = Enumerable.Range(0, 7).Select(i => new ComboBox { Name = $"cmbAudioFormat{i}", DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, Width = 110 }).ToArray();
    /// <summary>
    /// There is one box per EdidSpeaker member. Tag holds that member, which is read both when the
    /// boxes are filled and when SpeakerConfiguration is built.
    /// </summary>
    private readonly CheckBox[] chkSpeakers = Enum.GetValues(typeof(EdidSpeaker)).Cast<EdidSpeaker>().Select(s => new CheckBox { Name = $"chkSpeaker{s}", Text = s.ToString(), Tag = s, AutoSize = true }).ToArray();

    /// <summary>
    /// The order must match the audio boxes, because each name labels the box at the same index.
    /// </summary>
    private static readonly string[] AudioFormatNames = { "L-PCM", "AAC", "Dolby Digital", "Dolby Digital Plus", "Dolby TrueHD", "DTS", "DTS-HD" };

    private EDIDBasicAppController Controller { get; set; }
    private Store<byte[]> EdidStore { get; set; }
    /// <summary>
    /// This is true only while UpdateDisplayAll fills the controls; Change returns at once while it
    /// is set.
    /// </summary>
    private bool IsUpdating { get; set; }

    public EDIDBasicPanel()
    {
        cmbResolution.Items.AddRange(Enum.GetValues(typeof(VICResolution)).Cast<object>().ToArray());
        cmbResolution.Format += (sender, e) => e.Value = ((VICResolution)e.ListItem).ToText();
        cmbFramerate.Items.AddRange(new object[] { Framerate._60Hz, Framerate._50Hz });
        cmbFramerate.Format += (sender, e) => e.Value = (Framerate)e.ListItem == Framerate._60Hz ? "60Hz" : "50Hz";
        cmbDeepColor.Items.AddRange(new object[] { DeepColor._24Bit, DeepColor._30Bit });
        cmbDeepColor.Format += (sender, e) => e.Value = (DeepColor)e.ListItem == DeepColor._24Bit ? "24bit" : "30bit";
        foreach (var comboBox in cmbAudioFormats)
        {
            comboBox.Items.AddRange(Enum.GetValues(typeof(SamplingFrequency)).Cast<object>().ToArray());
            // SamplingFrequency.Off shows as "Off"; every other value shows through ToText.
            comboBox.Format += (sender, e) => e.Value = (SamplingFrequency)e.ListItem == SamplingFrequency.Off ? "Off" : ((SamplingFrequency)e.ListItem).ToText();
        }

        // y is captured by the local Row function and grows by 32 per row. It is reset at the
        // second column so the audio rows at x 500 start again from the top.
        int y = 10;
        Row("Resolution", 10, cmbResolution);
        Row("Output", 10, optHDMI, optDVI);
        Row("Framerate", 10, cmbFramerate);
        Row("Deep color", 10, cmbDeepColor);
        Row("Color space", 10, chkRGB, chkYCbCr444, chkYCbCr422, chkYCbCr420);
        Row("", 10, chkHDR, chkScreenSizeAdjust);
        Row("Manufacturer", 10, txtManufactureName);
        Row("Product code", 10, txtProductCode);
        Row("Monitor name", 10, txtMonitorName);
        y = 10;
        Row("", 500, chkAudio);
        for (int i = 0; i < cmbAudioFormats.Length; i++)
        {
            Row(AudioFormatNames[i], 500, cmbAudioFormats[i]);
        }
        for (int i = 0; i < chkSpeakers.Length; i += 4)
        {
            // Speakers are laid out four per row, and only the first row gets the "Speakers"
            // label. For example, nine members would give rows of 4, 4 and 1.
            Row(i == 0 ? "Speakers" : "", 500, chkSpeakers.Skip(i).Take(4).ToArray());
        }
        Size = new Size(963, 556);

        // Each label goes at (x, y + 3), and the controls start at x + 120. Each next control is
        // placed after the wider of Width and PreferredSize.Width, plus 10. For example,
        // "Resolution" puts cmbResolution at (130, 10), and a second control would go at 340.
        void Row(string text, int x, params Control[] controls)
        {
            Controls.Add(new Label { Text = text, Location = new Point(x, y + 3), AutoSize = true });
            int left = x + 120;
            foreach (var control in controls)
            {
                control.Location = new Point(left, y);
                Controls.Add(control);
                left += Math.Max(control.Width, control.PreferredSize.Width) + 10;
            }
            y += 32;
        }
    }

    public void Subscribe(StoreDispatcherPair<byte[]> edidStoreDispatcherPair)
    {
        // The store is kept for UpdateDisplayAll, which reads the bytes directly for validation.
        var store = EdidStore = edidStoreDispatcherPair.Store;
        var dispatcher = edidStoreDispatcherPair.Dispatcher;
        // All queries and updaters share one store. Only the updaters get the dispatcher, which is
        // their path for writing.
        Controller = new EDIDBasicAppController(new EdidParameterUpdater(new EdidGenerator(), store, dispatcher), new EdidParameterQuery(store),
            new ColorspaceQuery(store), new ColorspaceUpdater(store, dispatcher), new EdidProductInfoQuery(store), new MonitorNameQuery(store));
        // The controls are filled before any handler is attached, so this first fill cannot reach
        // the controller.
        UpdateDisplayAll();
        SetEventHandler();
    }

    /// <summary>
    /// Always false, so mode switches and bank selection never stop because of this panel.
    /// </summary>
    public bool IfNeedCancelDiscardModification()
    {
        return false;
    }

    /// <summary>
    /// Shows what the EDID holds now; the controls raise no change while they are filled.
    /// </summary>
    public void UpdateDisplayAll()
    {
        IsUpdating = true;
        try
        {
            // An EDID the generator cannot have made (a monitor's, say) is shown greyed, with what
            // can be read of it; the rest is left empty.
            var edid = EdidStore.GetValue();
            // The EDID is readable when the validator returns null. It is valid only if it is
            // readable and the parameter validator also accepts it.
            var isReadable = new BRIVIRIO.EDIDUnsafe.EdidValidater().ValidateEDIDBytes(edid) == null;
            var isValid = isReadable && new EDIDParameterDtoValidater().Validate(edid);
            foreach (Control control in Controls)
            {
                // Labels stay enabled. When the EDID is invalid, every other control is greyed and
                // cleared, and IsUpdating keeps the clearing from reaching the controller.
                control.Enabled = isValid || control is Label;
                if (!isValid)
                {
                    Clear(control);
                }
            }
            if (isValid)
            {
                // The controller's resolution is narrowed to a byte and turned into the
                // VICResolution the list holds.
                cmbResolution.SelectedItem = ResolutionExtension.Convert((byte)Controller.GetResolution());
                var isHdmi = Controller.GetHDMIOrDVI();
                optHDMI.Checked = isHdmi;
                optDVI.Checked = !isHdmi;
                cmbFramerate.SelectedItem = Controller.GetFramerate();
                cmbDeepColor.SelectedItem = Controller.GetDeepColor();
                chkHDR.Checked = Controller.GetHDRSupport();
                chkScreenSizeAdjust.Checked = Controller.GetScreenSizeAdjust();
                chkAudio.Checked = Controller.GetAudioSupport();
                var audioFormat = Controller.GetAudioFormat();
                var formats = new[] { audioFormat.LinearPCM, audioFormat.AAC, audioFormat.DolbyDigital, audioFormat.DolbyDigitalPlus, audioFormat.DolbyTrueHD, audioFormat.DTS, audioFormat.DTS_HD };
                for (int i = 0; i < formats.Length; i++)
                {
                    cmbAudioFormats[i].SelectedItem = formats[i];
                }
                var speakers = Controller.GetSpeakerConfiguration();
                foreach (var checkBox in chkSpeakers)
                {
                    checkBox.Checked = speakers.ValidateUsed((EdidSpeaker)checkBox.Tag);
                }
            }
            // An EDID that is readable but not valid gets its colour space, product information
            // and monitor name filled in after the clearing above, while the controls stay greyed.
            if (isReadable)
            {
                var colorspace = Controller.GetColorSpace();
                chkRGB.Checked = colorspace.RGB;
                chkYCbCr444.Checked = colorspace.YCbCr444;
                chkYCbCr422.Checked = colorspace.YCbCr422;
                chkYCbCr420.Checked = colorspace.YCbCr420;
                txtManufactureName.Text = Controller.GetManufactureName();
                txtProductCode.Text = Controller.GetProductCode();
                // Trailing spaces are removed. The Validated handler compares against the same
                // trimmed text, so an untouched name does not count as a change.
                txtMonitorName.Text = Controller.GetMonitorName().TrimEnd();
            }
        }
        finally
        {
            IsUpdating = false;
        }
    }

    private static void Clear(Control control)
    {
        switch (control)
        {
            // Index -1 leaves the list with no selection.
            case ComboBox comboBox: comboBox.SelectedIndex = -1; break;
            case CheckBox checkBox: checkBox.Checked = false; break;
            case RadioButton radioButton: radioButton.Checked = false; break;
            case TextBox textBox: textBox.Text = string.Empty; break;
        }
    }

    /// <summary>
    /// These casts throw when the list has no selection. They are read only by the change handlers.
    /// </summary>
    private VICResolution Resolution => (VICResolution)cmbResolution.SelectedItem;
    private DeepColor DeepColor => (DeepColor)cmbDeepColor.SelectedItem;
    private Framerate Framerate => (Framerate)cmbFramerate.SelectedItem;

    /// <summary>
    /// The checked boxes are combined as flags. For example, RGB and 4:2:2 give RGB | YCbCr422, and
    /// no boxes gives None.
    /// </summary>
    private ColorSpace ColorSpace =>
        (chkRGB.Checked ? ColorSpace.RGB : ColorSpace.None) | (chkYCbCr444.Checked ? ColorSpace.YCbCr444 : ColorSpace.None)
        | (chkYCbCr422.Checked ? ColorSpace.YCbCr422 : ColorSpace.None) | (chkYCbCr420.Checked ? ColorSpace.YCbCr420 : ColorSpace.None);

    private EdidAudioFormat AudioFormat
    {
        get
        {
            // The array order follows cmbAudioFormats, so f[0] is L-PCM and f[6] is DTS-HD.
            var f = cmbAudioFormats.Select(s => (SamplingFrequency)s.SelectedItem).ToArray();
            return new EdidAudioFormat(f[0], f[1], f[2], f[3], f[4], f[5], f[6]);
        }
    }

    private SpeakerConfiguration SpeakerConfiguration => new SpeakerConfiguration(chkSpeakers.Where(s => s.Checked).Select(s => (EdidSpeaker)s.Tag));

    private void SetEventHandler()
    {
        // Several calls pass the current values of other controls along with the changed one.
        // Those values are read when the event fires.
        cmbResolution.SelectedIndexChanged += (sender, e) => Change(() => Controller.ChangeResolution(Resolution, ColorSpace));
        // Only optHDMI is watched: choosing DVI unchecks HDMI and raises this event.
        optHDMI.CheckedChanged += (sender, e) => Change(() => Controller.ChangeHDMIOrDVI(optHDMI.Checked, Resolution, DeepColor, ColorSpace, chkHDR.Checked, chkAudio.Checked, AudioFormat, SpeakerConfiguration));
        cmbFramerate.SelectedIndexChanged += (sender, e) => Change(() => Controller.ChangeFramerate(Framerate, Resolution, ColorSpace));
        cmbDeepColor.SelectedIndexChanged += (sender, e) => Change(() => Controller.ChangeDeepColor(DeepColor));
        foreach (var checkBox in new[] { chkRGB, chkYCbCr444, chkYCbCr422, chkYCbCr420 })
        {
            checkBox.CheckedChanged += (sender, e) => Change(() => Controller.ChangeColorSpace(ColorSpace));
        }
        chkHDR.CheckedChanged += (sender, e) => Change(() => Controller.ChangeHDRSupport(chkHDR.Checked));
        chkScreenSizeAdjust.CheckedChanged += (sender, e) => Change(() => Controller.UpdateScreenSizeAdjust(chkScreenSizeAdjust.Checked));
        chkAudio.CheckedChanged += (sender, e) => Change(() => Controller.ChangeAudioSupport(chkAudio.Checked, AudioFormat, SpeakerConfiguration));
        foreach (var comboBox in cmbAudioFormats)
        {
            comboBox.SelectedIndexChanged += (sender, e) => Change(() => Controller.ChangeAudioFormat(AudioFormat));
        }
        foreach (var checkBox in chkSpeakers)
        {
            checkBox.CheckedChanged += (sender, e) => Change(() => Controller.ChangeSpeakerConfiguration(SpeakerConfiguration));
        }
        // The text boxes act on Validated, not on every keystroke, and ChangeText skips text equal
        // to what the controller already reports.
        txtManufactureName.Validated += (sender, e) => ChangeText(txtManufactureName, Controller.GetManufactureName, () => Controller.ChangeManufactureName(txtManufactureName.Text));
        txtProductCode.Validated += (sender, e) => ChangeText(txtProductCode, Controller.GetProductCode, () => Controller.ChangeProductCode(txtProductCode.Text));
        txtMonitorName.Validated += (sender, e) => ChangeText(txtMonitorName, () => Controller.GetMonitorName().TrimEnd(), () => Controller.UpdateMonitorName(txtMonitorName.Text));
        foreach (var textBox in new[] { txtManufactureName, txtProductCode, txtMonitorName })
        {
            // Enter runs ValidateChildren, which raises Validated for these boxes, so the edit is
            // applied without leaving the box.
            textBox.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Enter) ValidateChildren(); };
        }
    }

    /// <summary>
    /// A greyed box shows an EDID that basic mode cannot edit, and changes nothing.
    /// </summary>
    private void ChangeText(TextBox textBox, Func<string> current, Action change)
    {
        // A greyed box is skipped, and so is text that matches the current value.
        if (textBox.Enabled && textBox.Text != current())
        {
            Change(change);
        }
    }

    /// <summary>
    /// A value the EDID code refuses ends in the illegal-value message; the EDID stays as it was.
    /// </summary>
    private void Change(Action change)
    {
        // This drops the events that UpdateDisplayAll raises while it fills the controls.
        if (IsUpdating)
        {
            return;
        }
        try
        {
            // Only ArgumentException is caught; any other exception goes on to the caller.
            change();
        }
        catch (ArgumentException)
        {
            EDIDSettingsMessageBox.ShowIllegalValueMessage();
        }
        // The display is refreshed whether or not the change was accepted, so the controls show
        // what the store holds.
        UpdateDisplayAll();
    }
}
