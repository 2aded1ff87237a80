/*
 * Hosts a tree view and a settings panel that share one EDIDBlock, and links that block to an
 * external byte-array store. Subscribe must run first, since it sets the store and dispatcher that
 * LoadEdid reads. It builds the block with its own dispatcher, wires both child controls, loads
 * the stored bytes and then hooks events. Edits reported by the settings panel are written back to
 * the store, and tree selection switches the panel's view.
 */
using BRIVIRIO.EDIDView;
using BRIVIRIO.EDIDUnsafe;
using ValnoLio;
using ValnoLio.Generic;


namespace EDIDBasicApp
{
    public partial class EDIDAdvancedPanel : UserControl, IEdidSettingsControl
    {
        private Store<byte[]> EdidStore { get; set; }
        private Dispatcher EdidStoreDispatcher { get; set; }

        private EDIDBlock EDIDBlock { get; set; }
        private Dispatcher EDIDBlockDispatcher { get; set; }
        public EDIDLoader EDIDLoader { get; private set; }

        public EDIDAdvancedPanel()
        {
            InitializeComponent();
            
        }
        public void Subscribe(StoreDispatcherPair<byte[]> edidStoreDispatcherPair)
        {            
            this.EdidStore = edidStoreDispatcherPair.Store;
            this.EdidStoreDispatcher = edidStoreDispatcherPair.Dispatcher;

            EDIDBlock = EDIDBlock.Create();
            EDIDBlockDispatcher = new Dispatcher();
            EDIDBlock.Subscribe(null, EDIDBlockDispatcher);

            EDIDLoader = new EDIDLoader(EDIDBlock, EDIDBlockDispatcher);

            edidTreeView1.Subscribe(EDIDBlock);
            edidSettingPanel1.Subscribe(EDIDBlock, EDIDBlockDispatcher);

            LoadEdid();
            SetEventHandler();
        }

        public bool IfNeedCancelDiscardModification()
        {
            return edidSettingPanel1.IfNeedCancelDiscardModification();
        }

        public void UpdateDisplayAll()
        {
            edidSettingPanel1.UpdateDisplayAll();
        }

        public void LoadEdid()
        {
            // Tree auto-update is paused for the load; the display is refreshed once explicitly
            // before auto-update is turned back on.
            edidTreeView1.AutoUpdate(false);
            var edid = EdidStore.GetValue();
            EDIDLoader.Load(edid);
            edidTreeView1.UpdateDisplay();
            edidTreeView1.AutoUpdate(true);
            edidTreeView1.SelectBaseBlockHeader();
        }

        private void ApplyEdidFromEdidBlock()
        {
            // The whole block is turned into bytes and dispatched under the store's ID, so the
            // store gets the full array.
            EdidStoreDispatcher.Dispatch(EdidStore.ID, EDIDBlock.ToBytes());
        }

        private void EDIDAdvancedPanel_Load(object sender, EventArgs e)
        {

        }

        private void SetEventHandler()
        {
            edidTreeView1.BeforeSelect += BeforeSelect;
            edidTreeView1.NodesRefreshed += NodesRefreshed;

            // Each update the settings panel reports is pushed back to the store at once.
            edidSettingPanel1.EdidBlockUpdated += (sender, e) =>
            {
                ApplyEdidFromEdidBlock();
            };


        }

        private void BeforeSelect(object? sender, TreeViewCancelEventArgs e)
        {
            TreeNode node = e.Node;
            // Nodes without a Tag carry no switch key and are selected freely.
            if (node.Tag == null)
            {
                return;
            }
            DisplaySwitcherKey key = (DisplaySwitcherKey)node.Tag;
            // If the panel refuses the switch, the selection is cancelled and the tree stays on
            // its current node.
            if(!edidSettingPanel1.Switch(key))
            {
                e.Cancel = true;
            }
        }

        private void NodesRefreshed(object? sender, EventArgs e)
        {
            // After the tree refreshes its nodes, every panel view is hidden.
            edidSettingPanel1.HiddenAll();
        }

        private void edidSettingPanel1_Load(object sender, EventArgs e)
        {

        }

    }
}
