/*
 * A Windows Forms panel that searches for destinations and lets the user send the edited EDID to
 * them. Subscribe takes the query from the service and loads its settings into the connection
 * panel. It also keeps the progress updater and the destination store/dispatcher pair, and gives
 * the grid both stores plus the write action. Each Update click copies the panel settings into the
 * query and runs the search with a new progress token. It then dispatches the result to the
 * destination store and stamps the time. Subscribe has to run before ChangeSearchMode, the
 * DestinationGroupQueryType getter or any click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIVIRIO.EDID.Infrastracture;
using ValnoLio;
using ValnoLio.Generic;

namespace EDIDBasicApp;

public class SendingEdidPanel : UserControl
{
    private IContainer components;
    private Button btnUpdateDestinations;
    private DestinationListGridView destinationListGridView1;
    private ConnectionSettingsPanel connectionSettingsPanel1;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
    private DataGridViewNumericUpDownColumn dataGridViewNumericUpDownColumn1;
    private DataGridViewButtonColumn dataGridViewButtonColumn1;
    private Label lblLastUpdateTitle;
    private Label lblLastUpdate;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
    private DataGridViewButtonColumn dataGridViewButtonColumn2;

    public SendingEdidPanel()
    {
        InitializeComponent();
    }

    /// <summary>
    /// This throws until Subscribe has set the query.
    /// </summary>
    public DestinationGroupQueryType DestinationGroupQueryType => DestinationGroupQuery.Type;

    private DestinationGroupQuery DestinationGroupQuery { get; set; }

    private SearchDestinationsProgressNotifyControlsUpdater ProgressNotifyControlsUpdater { get; set; }

    public void Subscribe(
        StoreDispatcherPair<DestinationGroup> destinationsStoreDispatcherPair,
        Store<byte[]> edidStore,
        DestinationGroupService destinationGroupService,
        SearchDestinationsProgressNotifyControlsUpdater progressNotifyControlsUpdater)
    {
        DestinationGroupQuery = destinationGroupService.DestinationGroupQuery;
        // The panel starts out showing the query's current settings, so the user edits from there
        // rather than from blank values.
        connectionSettingsPanel1.DestinationSearchSettings = DestinationGroupQuery.Settings;

        ProgressNotifyControlsUpdater = progressNotifyControlsUpdater;

        DestinationsStoreDispatcherPair = destinationsStoreDispatcherPair;

        // The EDID being edited is what Send writes; the read slots are null.
        destinationListGridView1.UseSendButtonColumns = true;
        // The grid subscribes to the same store that the Update click dispatches search results
        // into.
        destinationListGridView1.Subscribe(
            DestinationsStoreDispatcherPair.Store,
            edidStore,
            null,
            destinationGroupService.WriteEdidAction,
            null);

    }

    public void ChangeSearchMode(DestinationGroupQueryType type)
    {
        // This throws a null reference before Subscribe has set the query.
        DestinationGroupQuery.ChangeType(type);
    }

    /// <summary>
    /// Subscribe must run before any click, since the query, updater and store pair are all null
    /// until then. As an async void handler, an exception thrown by the search surfaces on the UI
    /// thread.
    /// </summary>
    private async void btnUpdateDestinations_Click(object sender, EventArgs e)
    {
        // Panel values are copied into the query on every search, so edits made after Subscribe
        // still take effect.
        DestinationGroupQuery.ConfigureSettings(connectionSettingsPanel1.DestinationSearchSettings);

        // Each click makes its own token, so progress from an earlier search is not reused.
        var progressToken = new SearchDestinationsProgressToken();
        // Progress reporting starts before the await so the updater follows this search's token.
        ProgressNotifyControlsUpdater.Start(progressToken);
        var destinations = await DestinationGroupQuery.GetDestinationsAsync(progressToken);

        // The store's own ID is the dispatch key, so the result reaches the store the grid was
        // given.
        DestinationsStoreDispatcherPair.Dispatcher.Dispatch(DestinationsStoreDispatcherPair.Store.ID, destinations);

        // This is set only after the search returns and its result has been dispatched, in local
        // time with current-culture formatting.
        lblLastUpdate.Text = DateTime.Now.ToString();
    }

    private StoreDispatcherPair<DestinationGroup> DestinationsStoreDispatcherPair { get; set; }

    protected override void Dispose(bool disposing)
    {
        // InitializeComponent never assigns components, so this check leaves it skipped.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The numeric, Send and Read columns start hidden, and both button flags start false.
    /// Subscribe later turns on the send columns.
    /// </summary>
    private void InitializeComponent()
    {
        btnUpdateDestinations = new Button();
        destinationListGridView1 = new DestinationListGridView();
        dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
        dataGridViewNumericUpDownColumn1 = new DataGridViewNumericUpDownColumn();
        dataGridViewButtonColumn1 = new DataGridViewButtonColumn();
        dataGridViewButtonColumn2 = new DataGridViewButtonColumn();
        connectionSettingsPanel1 = new ConnectionSettingsPanel();
        lblLastUpdateTitle = new Label();
        lblLastUpdate = new Label();
        ((ISupportInitialize)destinationListGridView1).BeginInit();
        SuspendLayout();
        // 
        // btnUpdateDestinations
        // 
        btnUpdateDestinations.AutoSize = true;
        btnUpdateDestinations.Location = new Point(131, 189);
        btnUpdateDestinations.Name = "btnUpdateDestinations";
        btnUpdateDestinations.Size = new Size(75, 23);
        btnUpdateDestinations.TabIndex = 403;
        btnUpdateDestinations.Text = "Update";
        btnUpdateDestinations.UseVisualStyleBackColor = true;
        btnUpdateDestinations.Click += btnUpdateDestinations_Click;
        // 
        // destinationListGridView1
        // 
        destinationListGridView1.AllowUserToAddRows = false;
        destinationListGridView1.AllowUserToDeleteRows = false;
        destinationListGridView1.AllowUserToResizeColumns = false;
        destinationListGridView1.AllowUserToResizeRows = false;
        destinationListGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        destinationListGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        destinationListGridView1.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxColumn1, dataGridViewTextBoxColumn2, dataGridViewTextBoxColumn3, dataGridViewTextBoxColumn4, dataGridViewNumericUpDownColumn1, dataGridViewButtonColumn1, dataGridViewButtonColumn2 });
        destinationListGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
        destinationListGridView1.Location = new Point(26, 218);
        destinationListGridView1.Name = "destinationListGridView1";
        destinationListGridView1.RowHeadersVisible = false;
        destinationListGridView1.Size = new Size(690, 185);
        destinationListGridView1.TabIndex = 404;
        destinationListGridView1.UseReadButtonColumns = false;
        destinationListGridView1.UseSendButtonColumns = false;
        // 
        // dataGridViewTextBoxColumn1
        // 
        dataGridViewTextBoxColumn1.DataPropertyName = "Number";
        dataGridViewTextBoxColumn1.HeaderText = "No.";
        dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        dataGridViewTextBoxColumn1.ReadOnly = true;
        dataGridViewTextBoxColumn1.Width = 40;
        // 
        // dataGridViewTextBoxColumn2
        // 
        dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        dataGridViewTextBoxColumn2.DataPropertyName = "Product";
        dataGridViewTextBoxColumn2.HeaderText = "Product";
        dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
        dataGridViewTextBoxColumn2.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn3
        // 
        dataGridViewTextBoxColumn3.DataPropertyName = "Version";
        dataGridViewTextBoxColumn3.HeaderText = "Version";
        dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
        dataGridViewTextBoxColumn3.ReadOnly = true;
        dataGridViewTextBoxColumn3.Width = 60;
        // 
        // dataGridViewTextBoxColumn4
        // 
        dataGridViewTextBoxColumn4.DataPropertyName = "Destination";
        dataGridViewTextBoxColumn4.HeaderText = "Destination";
        dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
        dataGridViewTextBoxColumn4.ReadOnly = true;
        dataGridViewTextBoxColumn4.Width = 160;
        // 
        // dataGridViewNumericUpDownColumn1
        // 
        dataGridViewNumericUpDownColumn1.DataPropertyName = "TargetNumber";
        dataGridViewNumericUpDownColumn1.HeaderText = "Copy No. / NJR-CTB IN";
        dataGridViewNumericUpDownColumn1.Name = "dataGridViewNumericUpDownColumn1";
        dataGridViewNumericUpDownColumn1.Visible = false;
        dataGridViewNumericUpDownColumn1.Width = 140;
        // 
        // dataGridViewButtonColumn1
        // 
        dataGridViewButtonColumn1.HeaderText = "Send";
        dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
        dataGridViewButtonColumn1.ReadOnly = true;
        dataGridViewButtonColumn1.Text = "Send";
        dataGridViewButtonColumn1.UseColumnTextForButtonValue = true;
        dataGridViewButtonColumn1.Visible = false;
        dataGridViewButtonColumn1.Width = 80;
        // 
        // dataGridViewButtonColumn2
        // 
        dataGridViewButtonColumn2.HeaderText = "Read";
        dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
        dataGridViewButtonColumn2.ReadOnly = true;
        dataGridViewButtonColumn2.Text = "Read";
        dataGridViewButtonColumn2.UseColumnTextForButtonValue = true;
        dataGridViewButtonColumn2.Visible = false;
        dataGridViewButtonColumn2.Width = 80;
        // 
        // connectionSettingsPanel1
        // 
        connectionSettingsPanel1.Location = new Point(26, 3);
        connectionSettingsPanel1.Name = "connectionSettingsPanel1";
        connectionSettingsPanel1.Size = new Size(671, 180);
        connectionSettingsPanel1.TabIndex = 405;
        // 
        // lblLastUpdateTitle
        // 
        lblLastUpdateTitle.AutoSize = true;
        lblLastUpdateTitle.Location = new Point(212, 193);
        lblLastUpdateTitle.Name = "lblLastUpdateTitle";
        lblLastUpdateTitle.Size = new Size(72, 15);
        lblLastUpdateTitle.TabIndex = 406;
        lblLastUpdateTitle.Text = "Last Update:";
        // 
        // lblLastUpdate
        // 
        lblLastUpdate.Location = new Point(290, 193);
        lblLastUpdate.Name = "lblLastUpdate";
        lblLastUpdate.Size = new Size(141, 15);
        lblLastUpdate.TabIndex = 407;
        lblLastUpdate.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // SendingEdidPanel
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(lblLastUpdate);
        Controls.Add(lblLastUpdateTitle);
        Controls.Add(connectionSettingsPanel1);
        Controls.Add(destinationListGridView1);
        Controls.Add(btnUpdateDestinations);
        Name = "SendingEdidPanel";
        Size = new Size(722, 420);
        ((ISupportInitialize)destinationListGridView1).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
