/*
 * Drives the WinForms side of the application: the EDID bank through MainController and
 * EdidFileWorkspace, watching the bank folder, the basic and advanced panels, MainForm's mode
 * switching and saving, and dialog button captions. Bank tests each create a unique folder under
 * the temp path. Their workspace keeps its BaseEdidGroup store on the same dispatcher as the EDID
 * store pair, so bank changes and EDID edits travel through one dispatcher. Tests that build
 * MainController or MainForm also point Settings.Default.EdidBankDirectory at the folder. Find,
 * Parameters and the two Flatten overloads let tests reach controls by name and read the stored
 * EDID as parameters.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.EDIDUnsafe;
using BRIVIRIO.EDIDView;
using BRIVIRIO.IDKEDID;
using EDIDBasicApp.Properties;
using ValnoLio.Generic;

namespace EDIDBasicApp.Tests;

public class WindowTests
{
    /// <summary>
    /// Searches all descendants by name; Single throws if the name is missing or appears twice.
    /// </summary>
    private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

    /// <summary>
    /// Decodes the pair's current stored bytes into parameters.
    /// </summary>
    private static EDIDParameterDto Parameters(StoreDispatcherPair<byte[]> pair) => new EDIDParameterDtoExtracter().Extract(pair.Store.GetValue());

    [Fact]
    public void BankJobsThroughMainController()
    {
        var bank = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bank" + Guid.NewGuid())).FullName;
        Settings.Default.EdidBankDirectory = bank;
        var pair = AppEntitiesInitializer.GetEdidStoreDispatcherPair();
        var workspace = new EdidFileWorkspace(bank, new Store<BaseEdidGroup>("BaseEdidGroup", BaseEdidGroup.Empty, pair.Dispatcher), pair.Dispatcher, "BaseEdidGroup", null);
        var controller = new MainController(pair, null, workspace);
        // Reloads the bank through the controller, then reads the workspace's group, passing this
        // test as the caller.
        BaseEdidGroup Load() { controller.LoadEdidBank(); return workspace.GetBaseEdids(this); }
        // A shared zip saved in the bank folder is no entry.
        File.WriteAllText(Path.Combine(bank, "shared.zip"), "PK");

        // This overload creates a new entry from bytes and info; the one taking a file path
        // rewrites an existing entry.
        controller.SaveXmlFile(pair.Store.GetValue(), new BaseEdidInfo("First", "one"));
        var first = Load().Single();
        controller.ApplyEdidFromBaseEdid(TestEdid.Bytes);
        // After TestEdid.Bytes is applied, saving to the first entry's path must store the new
        // title, the new caption and the applied bytes.
        controller.SaveXmlFile(new BaseEdidInfo("Renamed", "edited"), first.FilePath);
        Assert.Equal(("Renamed", "edited"), (Load().Single().Info.Title, Load().Single().Info.Caption));
        Assert.Equal(TestEdid.Bytes, Load().Single().Edid);
        // Here the controller does not cancel selecting the first entry's EDID.
        Assert.False(controller.IfNeededCancelSelectBaseEdid(first.Edid));

        // Dispatching the older bytes to key "1" leaves an unsaved edit in the store before the
        // clone.
        pair.Dispatcher.Dispatch("1", first.Edid);
        // Cloning the one entry must give two entries titled "Renamed".
        controller.CloneBaseEdid(Load().ToList().AsReadOnly());
        Assert.Equal(2, Load().Count(s => s.Info.Title == "Renamed"));
        // The edit made before the clone is still unsaved.
        Assert.True((bool)typeof(MainController).GetProperty("IsNeededConfirmSavingFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(controller));
        // Deleting the first of the two must leave one entry.
        controller.DeleteBaseEdid(new[] { Load().First() }.ToList().AsReadOnly());
        Assert.Single(Load());

        var writer = new WriteFileAction();
        var reader = new EDIDFileReader();
        // Exports go to the bank's parent folder, both as raw bytes and as a command text file.
        // EDIDFileReader must read the same 256 bytes back from each.
        writer.WriteToBinaryFile(Path.Combine(bank, "..", "export.bin"), TestEdid.Bytes);
        writer.WriteToCommandFile(Path.Combine(bank, "..", "export.txt"), BRIVIRIO.ProductModel.Unknown, 1, TestEdid.Bytes);
        Assert.Equal(TestEdid.Bytes, reader.Read(Path.Combine(bank, "..", "export.bin")));
        Assert.Equal(TestEdid.Bytes, reader.Read(Path.Combine(bank, "..", "export.txt")));
    }

    [Fact]
    public void ReadingTheBankIsNoChangeButANewFileIs()
    {
        var bank = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bank" + Guid.NewGuid())).FullName;
        var pair = AppEntitiesInitializer.GetEdidStoreDispatcherPair();
        new WriteFileAction().WriteToXmlFile(Path.Combine(bank, "first.xml"), TestEdid.Bytes, new BaseEdidInfo("First", ""));
        using var form = new Form();
        form.Show();
        // The workspace gets the shown form, which Wait keeps pumping.
        var workspace = new EdidFileWorkspace(bank, new Store<BaseEdidGroup>("BaseEdidGroup", BaseEdidGroup.Empty, pair.Dispatcher), pair.Dispatcher, "BaseEdidGroup", form);
        void Wait()
        {
            // Runs Application.DoEvents for about one second, sleeping 20 ms between rounds, so
            // work queued to the UI thread is handled before the next assertion.
            for (var until = DateTime.Now.AddSeconds(1); DateTime.Now < until; System.Threading.Thread.Sleep(20)) Application.DoEvents();
        }

        workspace.Load();
        Wait();
        // Loading files that already exist must not count as an update, but a file copied in
        // afterwards must.
        Assert.False(workspace.IsUpdated);
        File.Copy(Path.Combine(bank, "first.xml"), Path.Combine(bank, "second.xml"));
        Wait();
        Assert.True(workspace.IsUpdated);
    }

    [Fact]
    public void BasicPanelControlsChangeTheStoredEdid()
    {
        var pair = AppEntitiesInitializer.GetEdidStoreDispatcherPair();
        using var panel = new EDIDBasicPanel();
        // The panel is subscribed before its controls are set, so each change is written through
        // to the store.
        panel.Subscribe(pair);

        Find<ComboBox>(panel, "cmbResolution").SelectedItem = VICResolution.EDID_720p;
        Find<ComboBox>(panel, "cmbFramerate").SelectedItem = Framerate._50Hz;
        Find<CheckBox>(panel, "chkHDR").Checked = true;
        Find<ComboBox>(panel, "cmbAudioFormat2").SelectedItem = SamplingFrequency._48kHz;
        var manufacturer = Find<TextBox>(panel, "txtManufactureName");
        manufacturer.Text = "QRS";
        // Setting Text does not raise Validated, so OnValidated is invoked through reflection to
        // make the text box commit the manufacturer name.
        typeof(Control).GetMethod("OnValidated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(manufacturer, new object[] { EventArgs.Empty });

        var dto = Parameters(pair);
        // The second audio format combo box lands in the audio_dolby field.
        Assert.Equal((2, (short)5000, 1, 3), (dto.resolution, dto.v_freq, dto.hdr_support, dto.audio_param.audio_dolby));
        Assert.Equal("QRS", new EdidProductInfoExtractor().Extract(pair.Store.GetValue()).ManufactureName);
        // Switching to DVI must clear hdmi_mode and keep 720p selected.
        Find<RadioButton>(panel, "optDVI").Checked = true;
        Assert.Equal(0, Parameters(pair).hdmi_mode);
        Assert.Equal(VICResolution.EDID_720p, Find<ComboBox>(panel, "cmbResolution").SelectedItem);
    }

    [Fact]
    public void AdvancedPanelAppliesAnEditToTheStoredEdid()
    {
        var pair = AppEntitiesInitializer.GetEdidStoreDispatcherPair();
        using var form = new Form();
        var panel = new EDIDAdvancedPanel();
        form.Controls.Add(panel);
        form.Show();
        // The panel is placed in a shown form before it subscribes.
        panel.Subscribe(pair);
        var tree = Find<EDIDTreeView>(panel, "edidTreeView1");
        var settings = Find<EDIDSettingPanel>(panel, "edidSettingPanel1");
        // Returns the first node, depth-first, whose key path starts with the given path.
        TreeNode Node(string path) => Flatten(tree.Nodes).First(s => (s.Tag as DisplaySwitcherKey)?.Path.StartsWith(path) == true);

        tree.SelectedNode = Node("EDID,BaseBlock,CheckSum");
        // Selecting a node replaces the settings editor: a txtCheckSum box for the checksum, and
        // an AudioDataSettingPanel for the audio data block.
        Assert.Single(settings.Controls.Find("txtCheckSum", true));
        tree.SelectedNode = Node("EDID,CTABlock,DataBlock,Audio Data");
        Assert.IsType<AudioDataSettingPanel>(Flatten(settings.Controls).Single(s => s is IEDIDSettingPanel));
        tree.SelectedNode = Node("EDID,BaseBlock,BasicDisplayParameter");
        Find<CheckBox>(settings, "chkCompatibleDFP1_x").Checked = true;
        settings.Apply();

        // The DFP 1.x tick must make byte 20 0x81 and keep the base block summing to 0 mod 256.
        Assert.Equal(0x81, pair.Store.GetValue()[20]);
        Assert.Equal(0, pair.Store.GetValue().Take(128).Sum(b => b) % 256);
        Assert.True(Parameters(pair).IsValid);

        // The analog editor is filled before it is shown: the signal level standard it shows is
        // the EDID's own, so applying it changes nothing.
        var analog = TestEdid.Bytes;
        analog[20] = 0x20;
        // Recomputes the checksum the same way the block tests do, so the altered EDID stays
        // valid.
        analog[127] = (byte)((256 - analog.Take(127).Sum(b => b) % 256) % 256);
        pair.Dispatcher.Dispatch("1", analog);
        // LoadEdid rebuilds the tree from the new store bytes before the node is selected again.
        panel.LoadEdid();
        tree.SelectedNode = Node("EDID,BaseBlock,BasicDisplayParameter");
        Find<RadioButton>(settings, "optAnalog").Checked = true;
        settings.Apply();
        Assert.Equal(analog, pair.Store.GetValue());

        var before = pair.Store.GetValue();
        tree.SelectedNode = Node("EDID,BaseBlock,EDIDStructure");
        var editor = (BytesSettingPanel)Flatten(settings.Controls).Single(s => s is IEDIDSettingPanel);
        // "02 03" fails validation in the EDIDStructure byte editor; ApplySetting then throws
        // UIInputValueException and leaves the store unchanged.
        Find<TextBox>(editor, "txtBytes").Text = "02 03";
        Assert.False(editor.ValidateInputParameter());
        Assert.Throws<UIInputValueException>(() => editor.ApplySetting());
        Assert.Equal(before, pair.Store.GetValue());
    }

    [Fact]
    public void MainWindowKeepsAnEditAcrossModesAndSavesIt()
    {
        var bank = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bank" + Guid.NewGuid())).FullName;
        Settings.Default.EdidBankDirectory = bank;
        var pair = AppEntitiesInitializer.GetEdidStoreDispatcherPair();
        using var form = new MainForm();
        var workspace = new EdidFileWorkspace(bank, new Store<BaseEdidGroup>("BaseEdidGroup", BaseEdidGroup.Empty, pair.Dispatcher), pair.Dispatcher, "BaseEdidGroup", form);
        // The form gets the EDID pair, the destinations pair, the destination group service and
        // the workspace.
        form.Subscribe(pair, AppEntitiesInitializer.GetDestinationsStoreDispatcherPair(), DestinationGroupServiceInitializer.GetService(), workspace);
        form.Show();
        try
        {
            // An edit made in basic mode, and then one in advanced mode, must both survive the
            // switch back to basic.
            Find<ComboBox>(form, "cmbResolution").SelectedItem = VICResolution.EDID_1280x1024;
            form.ChangeMode(ApplicationModeType.Advanced);
            var tree = Find<EDIDTreeView>(form, "edidTreeView1");
            tree.SelectedNode = Flatten(tree.Nodes).First(s => (s.Tag as DisplaySwitcherKey)?.Path == "EDID,BaseBlock,BasicDisplayParameter");
            Find<CheckBox>(form, "chkCompatibleDFP1_x").Checked = true;
            Find<EDIDSettingPanel>(form, "edidSettingPanel1").Apply();
            form.ChangeMode(ApplicationModeType.Basic);

            Assert.Equal(VICResolution.EDID_1280x1024, Find<ComboBox>(form, "cmbResolution").SelectedItem);
            Assert.Equal(0x81, pair.Store.GetValue()[20]);
            Find<TextBox>(form, "txtTitle").Text = "Edited";
            // Save stores the current bytes under the title typed in; the reloaded bank must hold
            // an "Edited" entry with those bytes.
            form.Save();
            workspace.Load();
            Assert.Equal(pair.Store.GetValue(), workspace.GetBaseEdids(this).Single(s => s.Info.Title == "Edited").Edid);

            var dropped = Path.Combine(bank, "..", "dropped.bin");
            File.WriteAllBytes(dropped, TestEdid.Bytes);
            // Loading the test EDID, which the basic validater refuses, puts its bytes in the
            // store and disables the resolution box.
            form.LoadFile(dropped);
            Assert.Equal(TestEdid.Bytes, pair.Store.GetValue());
            Assert.False(Find<ComboBox>(form, "cmbResolution").Enabled);
        }
        finally
        {
            // The finally block leaves the form in basic mode even if an assertion failed.
            form.ChangeMode(ApplicationModeType.Basic);
        }
    }

    [Fact]
    public void MainWindowShowsAnEdidThatBasicModeCannotEditAndCloses()
    {
        var bank = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bank" + Guid.NewGuid())).FullName;
        Settings.Default.EdidBankDirectory = bank;
        // One bank entry holds 128 zero bytes and another holds the test EDID.
        new WriteFileAction().WriteToXmlFile(Path.Combine(bank, "zeros.xml"), new byte[128], new BaseEdidInfo("zeros", ""));
        new WriteFileAction().WriteToXmlFile(Path.Combine(bank, "monitor.xml"), TestEdid.Bytes, new BaseEdidInfo("Monitor", ""));
        var pair = AppEntitiesInitializer.GetEdidStoreDispatcherPair();
        var form = new MainForm();
        var workspace = new EdidFileWorkspace(bank, new Store<BaseEdidGroup>("BaseEdidGroup", BaseEdidGroup.Empty, pair.Dispatcher), pair.Dispatcher, "BaseEdidGroup", form);
        form.Subscribe(pair, AppEntitiesInitializer.GetDestinationsStoreDispatcherPair(), DestinationGroupServiceInitializer.GetService(), workspace);
        form.Show();
        var bankTree = Find<EdidSelectTreeView>(form, "edidSelectTreeView");
        // Finds an entry among the first root node's children by title.
        TreeNode Entry(string title) => bankTree.Nodes[0].Nodes.Cast<TreeNode>().Single(s => ((BaseEdid)s.Tag).Info.Title == title);

        bankTree.SelectedNode = Entry("Monitor");
        // Selecting the test EDID shows its monitor name and manufacturer, with no resolution
        // selected (index −1).
        Assert.Equal(("TEST MONITOR", "DEL", -1), (Find<TextBox>(form, "txtMonitorName").Text, Find<TextBox>(form, "txtManufactureName").Text, Find<ComboBox>(form, "cmbResolution").SelectedIndex));
        form.ChangeMode(ApplicationModeType.Advanced);
        // In advanced mode the tree holds a detailed timing descriptor node under the CTA block.
        Assert.Contains(Flatten(Find<EDIDTreeView>(form, "edidTreeView1").Nodes), s => (s.Tag as DisplaySwitcherKey)?.Path.StartsWith("EDID,CTABlock,DetailedTimingDescription") == true);
        form.ChangeMode(ApplicationModeType.Basic);
        Assert.True(Find<EDIDBasicPanel>(form, "basicPanel").Visible);
        bankTree.SelectedNode = Entry("zeros");
        // With the zeros entry selected, the title is the bare application name.
        Assert.Equal(Resources.ApplicationName, form.Text);
        form.ValidateChildren();
        // Close disposes the form, so no using block is needed; the store keeps the 128 zero
        // bytes.
        form.Close();
        Assert.True(form.IsDisposed);
        Assert.Equal(new byte[128], pair.Store.GetValue());
    }

    [Fact]
    public void UpdateAndExportDialogButtonsShowTheirCaptions()
    {
        using var form = new Form();
        form.Controls.Add(new SendingEdidPanel());
        form.Show();
        using var export = new ExportFileForm();
        export.Show();
        // Checks the update button on SendingEdidPanel and the export, cancel and browse buttons
        // on ExportFileForm.
        Assert.All(new[] { Find<Button>(form, "btnUpdateDestinations"), Find<Button>(export, "btnExport"), Find<Button>(export, "btnCancel"), Find<Button>(export, "btnBrowseFolder") }, s =>
        {
            // A caption that is drawn is what the button with its text and without it differ in.
            int[] Draw()
            {
                using var bitmap = new System.Drawing.Bitmap(s.Width, s.Height);
                s.DrawToBitmap(bitmap, new System.Drawing.Rectangle(System.Drawing.Point.Empty, s.Size));
                // Reads pixels row by row: index i maps to x = i % width and y = i / width. For a
                // width of 75, i = 80 gives (5, 1).
                return Enumerable.Range(0, s.Width * s.Height).Select(i => bitmap.GetPixel(i % s.Width, i / s.Width).ToArgb()).ToArray();
            }
            var withCaption = Draw();
            s.Text = "";
            // Redrawing with the text cleared must change at least one pixel.
            Assert.NotEqual(withCaption, Draw());
        });
    }

    /// <summary>
    /// Lists each node before its children, recursively through every level.
    /// </summary>
    private static IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(s => new[] { s }.Concat(Flatten(s.Nodes)));

    /// <summary>
    /// Lists each control before its children, recursively through every level.
    /// </summary>
    private static IEnumerable<Control> Flatten(Control.ControlCollection controls) => controls.Cast<Control>().SelectMany(s => new[] { s }.Concat(Flatten(s.Controls)));
}
