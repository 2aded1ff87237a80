/*
 * Builds the main window in code and connects it to the services passed to Subscribe, which must
 * run after construction and before the form is used. One byte-array store holds the EDID being
 * edited. Tree selection, file drops and file loading write into it, the basic and advanced panels
 * edit it, and the window caption follows it through OnValueChanged. Before a tree selection, a
 * file load or a mode switch replaces what is shown, ModeAction asks whether to cancel. The
 * current mode lives in ApplicationMode; the radio buttons and panel visibility only mirror it.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.EDIDUnsafe;
using EDIDBasicApp.Properties;
using ValnoLio.Generic;

namespace EDIDBasicApp;

/// <summary>
/// The main window: the EDID bank on the left, the EDID being edited (basic or advanced mode) and
/// the destinations on the right.
/// </summary>
internal class MainForm : Form
{
    private readonly MenuStrip menuStrip = new MenuStrip();
    private readonly ToolStripMenuItem mnuSave = new ToolStripMenuItem("Save");
    private readonly ToolStripMenuItem mnuVersion = new ToolStripMenuItem("Version information...");
    private readonly ToolStripMenuItem mnuParallel = new ToolStripMenuItem("Parallel search");
    private readonly ToolStripMenuItem mnuLinear = new ToolStripMenuItem("Linear search");
    private readonly ToolStripMenuItem mnuAbout = new ToolStripMenuItem("About");
    /// <summary>
    /// FixedPanel.Panel1 keeps the bank column at its width when the window is resized.
    /// </summary>
    private readonly SplitContainer splitContainer = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
    /// <summary>
    /// Its ContextMenuStrip gets its items in InitAddMenu.
    /// </summary>
    private readonly ContextMenuDropDownButton btnAdd = new ContextMenuDropDownButton { Name = "btnAdd", Location = new Point(4, 4), Width = 70 };
    private readonly Button btnRemove = new Button { Name = "btnRemove", Location = new Point(78, 4), Width = 60 };
    private readonly Button btnClone = new Button { Name = "btnClone", Text = "Clone", Location = new Point(142, 4), Width = 50 };
    private readonly Button btnExport = new Button { Name = "btnExport", Text = "Export", Location = new Point(4, 32), Width = 70 };
    private readonly Button btnShare = new Button { Name = "btnShare", Text = "Share", Location = new Point(78, 32), Width = 60 };
    private readonly EdidSelectTreeView edidSelectTreeView = new EdidSelectTreeView { Name = "edidSelectTreeView" };
    private readonly TextBox txtTitle = new TextBox { Name = "txtTitle", Location = new Point(60, 6), Width = 250 };
    private readonly TextBox txtCaption = new TextBox { Name = "txtCaption", Location = new Point(380, 6), Width = 330 };
    private readonly Button btnSave = new Button { Name = "btnSave", Text = "Save", Location = new Point(720, 5) };
    /// <summary>
    /// optBasic starts checked to match advancedPanel starting hidden.
    /// </summary>
    private readonly RadioButton optBasic = new RadioButton { Name = "optBasic", Text = "Basic", Location = new Point(8, 32), Width = 80, Checked = true };
    private readonly RadioButton optAdvanced = new RadioButton { Name = "optAdvanced", Text = "Advanced", Location = new Point(100, 32), Width = 100 };
    private readonly TabControl tabControl = new TabControl();
    private readonly TabPage tabEdid = new TabPage("EDID");
    private readonly TabPage tabDestinations = new TabPage("Destinations");
    private readonly EDIDBasicPanel basicPanel = new EDIDBasicPanel { Name = "basicPanel", Location = new Point(0, 0) };
    private readonly EDIDAdvancedPanel advancedPanel = new EDIDAdvancedPanel { Name = "advancedPanel", Location = new Point(0, 0), Visible = false };
    private readonly SendingEdidPanel sendingEdidPanel = new SendingEdidPanel { Name = "sendingEdidPanel", Location = new Point(0, 0) };
    private readonly StatusStrip statusStrip = new StatusStrip();
    private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
    private readonly ToolStripProgressBar progressBar = new ToolStripProgressBar();

    /// <summary>
    /// These stay null until Subscribe runs, and every handler depends on them.
    /// </summary>
    private StoreDispatcherPair<byte[]> EdidStoreDispatcherPair { get; set; }
    private MainController MainController { get; set; }
    private AddBaseEdidContextMenuButtonController AddController { get; set; }
    /// <summary>
    /// This maps each mode to its panel; the entries are registered in Subscribe.
    /// </summary>
    private ByApplicationModeEdidSettingsAction ModeAction { get; } = new ByApplicationModeEdidSettingsAction();

    public MainForm()
    {
        Text = Resources.ApplicationName;
        ClientSize = new Size(1260, 720);
        AllowDrop = true;
        btnAdd.Text = Resources.Add;
        btnRemove.Text = Resources.Remove;
        btnAdd.ParentForm = this;

        menuStrip.Items.Add(new ToolStripMenuItem("File", null, mnuSave));
        menuStrip.Items.Add(new ToolStripMenuItem("Device", null, mnuVersion, new ToolStripSeparator(), mnuParallel, mnuLinear));
        menuStrip.Items.Add(new ToolStripMenuItem("Help", null, mnuAbout));
        statusStrip.Items.AddRange(new ToolStripItem[] { statusLabel, progressBar });

        // WinForms docks the last-added control first, so the menu takes the top, the status strip
        // takes the bottom, and the split container fills the rest.
        Controls.AddRange(new Control[] { splitContainer, statusStrip, menuStrip });
        splitContainer.SplitterDistance = 260;
        var bankButtons = new Panel { Dock = DockStyle.Top, Height = 60 };
        bankButtons.Controls.AddRange(new Control[] { btnAdd, btnRemove, btnClone, btnExport, btnShare });
        edidSelectTreeView.Dock = DockStyle.Fill;
        // bankButtons is added last, so it claims the top 60 pixels before the tree fills the
        // remaining space; Panel2 below relies on the same order.
        splitContainer.Panel1.Controls.AddRange(new Control[] { edidSelectTreeView, bankButtons });
        var editHeader = new Panel { Dock = DockStyle.Top, Height = 56 };
        editHeader.Controls.AddRange(new Control[] { txtTitle, txtCaption, btnSave, optBasic, optAdvanced,
            new Label { Text = "Title", Location = new Point(8, 9), AutoSize = true }, new Label { Text = "Caption", Location = new Point(320, 9), AutoSize = true } });
        tabControl.Dock = DockStyle.Fill;
        tabEdid.Controls.AddRange(new Control[] { basicPanel, advancedPanel });
        tabDestinations.Controls.Add(sendingEdidPanel);
        tabControl.TabPages.AddRange(new[] { tabEdid, tabDestinations });
        splitContainer.Panel2.Controls.AddRange(new Control[] { tabControl, editHeader });
        MainMenuStrip = menuStrip;
    }

    public void Subscribe(StoreDispatcherPair<byte[]> edidStoreDispatcherPair, StoreDispatcherPair<DestinationGroup> destinationsStoreDispatcherPair,
        DestinationGroupService destinationGroupService, EdidFileWorkspace edidFileWorkspace)
    {
        EdidStoreDispatcherPair = edidStoreDispatcherPair;
        MainController = new MainController(edidStoreDispatcherPair, destinationGroupService.DestinationGroupQuery, edidFileWorkspace);
        AddController = new AddBaseEdidContextMenuButtonController(destinationsStoreDispatcherPair, destinationGroupService, edidFileWorkspace);

        // Both panels edit the same store pair, so switching modes shows the same EDID.
        basicPanel.Subscribe(edidStoreDispatcherPair);
        advancedPanel.Subscribe(edidStoreDispatcherPair);
        ModeAction.Register(ApplicationModeType.Basic, basicPanel);
        ModeAction.Register(ApplicationModeType.Advanced, advancedPanel);
        new ApplicationModeApplier(new EdidParameterMatcher(edidStoreDispatcherPair.Store), edidStoreDispatcherPair.Store, advancedPanel.EDIDLoader).SetEventHandler();
        sendingEdidPanel.Subscribe(destinationsStoreDispatcherPair, edidStoreDispatcherPair.Store, destinationGroupService,
            new SearchDestinationsProgressNotifyControlsUpdater(statusLabel, progressBar));

        // The bank is read before the tree is built from it.
        MainController.LoadEdidBank();
        edidSelectTreeView.BeforeSelect += edidSelectTreeView_BeforeSelect;
        edidSelectTreeView.AfterSelect += edidSelectTreeView_AfterSelect;
        edidSelectTreeView.Subscribe(edidFileWorkspace);

        // The Add menu handlers use MainController and AddController, which are assigned above.
        InitAddMenu();
        SetEventHandler();
        // The menu check marks are read from the sending panel, which is subscribed above.
        UpdateSearchModeMenu();
        // The caption is set once here; after that it follows the store through OnValueChanged.
        UpdateCaption();
    }

    private void InitAddMenu()
    {
        var fromMonitor = new ToolStripMenuItem("From monitor");
        // The monitors are listed anew each time the menu opens.
        btnAdd.ContextMenuStrip.Opening += (sender, e) =>
        {
            fromMonitor.DropDownItems.Clear();
            // The list is read each time the menu opens. The "All" item and each monitor item use
            // the list from that opening.
            var monitors = MainController.LoadMonitorEdidInfoGroup();
            fromMonitor.DropDownItems.Add("All", null, (s, a) => AddController.AddFromMonitorEdidAll(monitors));
            foreach (var monitor in monitors)
            {
                // Each item captures its own monitor, because the foreach variable is new on each
                // pass.
                fromMonitor.DropDownItems.Add(monitor.MonitorName.TrimEnd(), null, (s, a) => AddController.AddFromMonitorEdid(monitor));
            }
        };
        btnAdd.ContextMenuStrip.Items.Add("New", null, (sender, e) => AddController.CreateNewEdid());
        btnAdd.ContextMenuStrip.Items.Add(fromMonitor);
        btnAdd.ContextMenuStrip.Items.Add("From device", null, (sender, e) => AddController.AddFromDevice());
        btnAdd.ContextMenuStrip.Items.Add("Import file", null, (sender, e) => AddController.ImportFile());
        btnAdd.ContextMenuStrip.Items.Add("Import zip", null, (sender, e) => AddController.ImportBaseEdidListFromZipFile());
    }

    private void SetEventHandler()
    {
        btnSave.Click += (sender, e) => Save();
        mnuSave.Click += (sender, e) => Save();
        btnRemove.Click += (sender, e) => MainController.DeleteBaseEdid(edidSelectTreeView.CheckedNodes);
        btnClone.Click += (sender, e) => MainController.CloneBaseEdid(edidSelectTreeView.CheckedNodes);
        btnExport.Click += (sender, e) => MainController.OpenExportFileForm(edidSelectTreeView.CheckedNodes);
        btnShare.Click += (sender, e) => MainController.CreateZipFileFromBaseEdidListDirectory();
        // Only optAdvanced is watched. ChangeMode sets both radios, which raises this again with
        // the mode just stored, so the repeat returns early.
        optAdvanced.CheckedChanged += (sender, e) => ChangeMode(optAdvanced.Checked ? ApplicationModeType.Advanced : ApplicationModeType.Basic);
        mnuVersion.Click += (sender, e) => MainController.OpenVersionUnitForm();
        mnuParallel.Click += (sender, e) => ChangeSearchMode(DestinationGroupQueryType.Parallel);
        mnuLinear.Click += (sender, e) => ChangeSearchMode(DestinationGroupQueryType.Linear);
        mnuAbout.Click += (sender, e) => ShowAbout();
        // The caption is refreshed on every change to the edited EDID, whatever caused it.
        EdidStoreDispatcherPair.Store.OnValueChanged += (sender, e) => UpdateCaption();
        // Connection settings are saved each time FormClosing is raised.
        FormClosing += (sender, e) => MainController.SaveConnectionSettingsFile();
        // Only file drops get the Copy effect; any other drag is refused.
        DragEnter += (sender, e) => e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        // Only the first of several dropped files is loaded.
        DragDrop += (sender, e) => LoadFile(((string[])e.Data.GetData(DataFormats.FileDrop))[0]);
    }

    /// <summary>
    /// Saves the EDID being edited into the selected bank entry, or as a new entry when none is
    /// selected.
    /// </summary>
    public void Save()
    {
        // The title and caption come from the header boxes. When a bank entry is selected, only
        // this info and the entry's file path are passed; otherwise the stored EDID bytes are
        // passed as well.
        var info = new BaseEdidInfo(txtTitle.Text, txtCaption.Text);
        if (edidSelectTreeView.SelectedEdid is BaseEdid selected)
        {
            MainController.SaveXmlFile(info, selected.FilePath);
        }
        else
        {
            MainController.SaveXmlFile(EdidStoreDispatcherPair.Store.GetValue(), info);
        }
    }

    /// <summary>
    /// Opens an EDID file (.bin, .txt, or a bank .xml) in the editor.
    /// </summary>
    public void LoadFile(string path)
    {
        // If the current panel asks to cancel, the store is left untouched.
        if (ModeAction.IfNeedCancelDiscardModification())
        {
            return;
        }
        // The loader writes through the dispatcher; the editor is refreshed afterwards to show the
        // result.
        new EdidBasicAppFileLoader(EdidStoreDispatcherPair.Dispatcher).Load(path);
        UpdateEditor();
    }

    private void edidSelectTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
        // Nodes not tagged with a BaseEdid can be selected without any check.
        if (e.Node.Tag is not BaseEdid baseEdid)
        {
            return;
        }
        // Because || short-circuits, the controller is not asked when the panel has already
        // cancelled.
        e.Cancel = ModeAction.IfNeedCancelDiscardModification() || MainController.IfNeededCancelSelectBaseEdid(baseEdid.Edid);
    }

    private void edidSelectTreeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
        if (e.Node.Tag is not BaseEdid baseEdid)
        {
            return;
        }
        // The store is updated first, then the title and caption boxes, so the editor refresh
        // reads the new EDID.
        MainController.ApplyEdidFromBaseEdid(baseEdid.Edid);
        txtTitle.Text = baseEdid.Info.Title;
        txtCaption.Text = baseEdid.Info.Caption;
        UpdateEditor();
    }

    /// <summary>
    /// Shows the EDID the store now holds in the panel of the current mode.
    /// </summary>
    private void UpdateEditor()
    {
        // The advanced panel loads from the store only when it is the active mode; ModeAction then
        // refreshes the display.
        if (ApplicationMode.Mode == ApplicationModeType.Advanced)
        {
            advancedPanel.LoadEdid();
        }
        ModeAction.UpdateDisplayAll();
    }

    public void ChangeMode(ApplicationModeType mode)
    {
        // This stops the repeat call raised when the radios below are set.
        if (mode == ApplicationMode.Mode)
        {
            return;
        }
        if (ModeAction.IfNeedCancelDiscardModification())
        {
            // The radios are put back to the current mode. The event this raises calls ChangeMode
            // with the unchanged mode, which returns at once.
            optBasic.Checked = ApplicationMode.Mode == ApplicationModeType.Basic;
            optAdvanced.Checked = !optBasic.Checked;
            return;
        }
        // The mode is stored before the radios change, so the re-entrant call from optAdvanced
        // returns early.
        ApplicationMode.Change(mode);
        basicPanel.Visible = mode == ApplicationModeType.Basic;
        advancedPanel.Visible = mode == ApplicationModeType.Advanced;
        optBasic.Checked = mode == ApplicationModeType.Basic;
        optAdvanced.Checked = !optBasic.Checked;
        UpdateEditor();
    }

    private void ChangeSearchMode(DestinationGroupQueryType type)
    {
        sendingEdidPanel.ChangeSearchMode(type);
        UpdateSearchModeMenu();
    }

    private void UpdateSearchModeMenu()
    {
        // Any type other than Parallel shows as Linear in the menu.
        mnuParallel.Checked = sendingEdidPanel.DestinationGroupQueryType == DestinationGroupQueryType.Parallel;
        mnuLinear.Checked = !mnuParallel.Checked;
    }

    private void UpdateCaption()
    {
        try
        {
            // GetMonitorName can throw ByteConvertException for an EDID whose name cannot be read;
            // the catch below handles that.
            Text = $"{Resources.ApplicationName} - {MainController.GetMonitorName().TrimEnd()}";
        }
        catch (ByteConvertException)
        {
            // An EDID whose monitor name cannot be read leaves the name out.
            Text = Resources.ApplicationName;
        }
    }

    private void ShowAbout()
    {
        var about = Program.About;
        MessageBox.Show($"{about.Name}\n{Resources.ApplicationType}\n{Resources.SoftwareVersion}: {about.Version} {about.Revision}\n{Resources.BuildDate}: {about.Date}\n{Resources.IDKURL}",
            Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
}
