/*
 * Shows the base EDIDs from an EdidFileWorkspace as check-boxed child nodes under a single root
 * node, with each child's Tag holding its BaseEdid. Subscribe must run first: it stores the
 * workspace, switches to owner drawing, builds the tree, and starts a 3-second timer. On each tick
 * the timer asks the workspace whether this view is up to date and rebuilds the tree if it is not.
 * The selection and check properties read the BaseEdid back from the node Tags. Checking the root
 * node checks or clears every child.
 */
using BRIVIRIO.MonitorEdid;
using System.Collections.ObjectModel;
using BRIVIRIO.EDID.Application;

namespace EDIDBasicApp
{
    /// <summary>
    /// BaseEdid内のEDIDを選択できるビューを設定・取得する
    /// </summary>
    internal class EdidSelectTreeView : TreeView
    {
        /// <summary>
        /// Base EDID群を取得する
        /// </summary>
        private BaseEdidGroup BaseEdids
        {
            get
            {
                // The group is fetched from the workspace on every access, with this view passed
                // in. The workspace is only set by Subscribe, so any earlier access fails.
                return EdidFileWorkspace.GetBaseEdids(this);
            }
        }

        /// <summary>
        /// EDIDファイルを管理するワークスペースを設定・取得する
        /// </summary>
        private EdidFileWorkspace EdidFileWorkspace { get; set; }

        /// <summary>
        /// 選択しているEDIDを取得する
        /// </summary>
        public BaseEdid? SelectedEdid
        {
            get
            {
                if (SelectedNode == null)
                {
                    return null;
                }
                // Only child nodes carry a BaseEdid. The root node has no Tag, so selecting it
                // gives null, just as having no selection does.
                return SelectedNode.Tag as BaseEdid;
            }
        }

        /// <summary>
        /// チェックが入っているNodeを取得する
        /// </summary>
        public ReadOnlyCollection<BaseEdid> CheckedNodes
        {
            get
            {
                var checkedNodes = new List<BaseEdid>();
                // Only children of the root are scanned, so the root's own check mark is never
                // returned. Nodes[0] only exists once InitTreeView has built the tree.
                foreach (TreeNode node in Nodes[0].Nodes)
                {
                    if (node.Checked == true)
                    {
                        checkedNodes.Add(node.Tag as BaseEdid);
                    }
                }
                return new ReadOnlyCollection<BaseEdid>(checkedNodes);
            }
        }

        /// <summary>
        /// 選択したままにしておくかどうかを設定・取得する
        /// </summary>
        public bool IsKeepSelectNode { get; set; }

        /// <summary>
        /// 機器EDID認識用のタイマーオブジェクトを取得し、設定する
        /// </summary>
        private System.Windows.Forms.Timer Timer { get; set; } = new System.Windows.Forms.Timer();

        /// <summary>
        /// EdidSelectTreeViewの初期化をする
        /// </summary>
        public EdidSelectTreeView()
        {
            this.CheckBoxes = true;
            this.AfterCheck += NodeAfterCheck;
        }

        /// <summary>
        /// EDIDファイルの購読を開始する
        /// </summary>
        /// <param name="edidFileWorkspace">EDIDファイルを管理するワークスペース</param>
        public void Subscribe(EdidFileWorkspace edidFileWorkspace)
        {
            this.EdidFileWorkspace = edidFileWorkspace;

            SetEventHandler();
            InitTreeView();

            Timer.Interval = 3000; // 3秒
            // Each tick rebuilds the tree only when the workspace reports that this view lacks its
            // latest data.
            Timer.Tick += IfNeededInitTreeView;
            Timer.Start();
        }

        /// <summary>
        /// 末尾のNodeを選択する
        /// </summary>
        public void SelectLastNode()
        {
            // With no EDIDs, lastIndex is -1 and the root node is selected instead.
            var lastIndex = Nodes[0].Nodes.Count - 1;
            if (lastIndex < 0)
            {
                SelectedNode = Nodes[0];
            }
            else
            {
                SelectedNode = Nodes[0].Nodes[lastIndex];
            }
        }

        /// <summary>
        /// 親クラスを描画する
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// イベントハンドラを設定する
        /// </summary>
        private void SetEventHandler()
        {
            // OwnerDrawText routes text painting to DrawNodeToKeepSelect. That handler paints the
            // selected node with highlight colours without checking focus.
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            DrawNode += DrawNodeToKeepSelect;
        }

        /// <summary>
        /// 必要であれば、TreeViewの初期化を行う
        /// </summary>
        private void IfNeededInitTreeView(object? sender, EventArgs e)
        {
            if (EdidFileWorkspace.ValidateGotUpdatedInstance(this) == false)
            {
                InitTreeView();
            }
        }

        /// <summary>
        /// TreeViewの初期化を行う
        /// </summary>
        private void InitTreeView()
        {
            // A rebuild discards all nodes, so check marks are lost, and the selection too unless
            // IsKeepSelectNode is set.
            var selectedFilePath = SelectedEdid?.FilePath;
            Nodes.Clear();
            // The root label is the last segment of the EDID bank directory setting.
            var rootNode = new TreeNode(Path.GetFileName(Properties.Settings.Default.EdidBankDirectory));

            var sortedEdids = BaseEdids.GetSortedEdidsByDateTimeOrder();

            foreach (var baseEdid in sortedEdids)
            {
                string text = baseEdid.Info.Title;
                // When two or more EDIDs share a title, each gets a suffix so they can be told
                // apart. The suffix is that EDID's position from GetOrderByDateTime in the sorted
                // list.
                if (2 <= BaseEdids.CountSameTitle(baseEdid.Info.Title))
                {
                    text += $" ({sortedEdids.GetOrderByDateTime(baseEdid)})";
                }

                TreeNode node = new TreeNode(text);
                node.Tag = baseEdid;

                rootNode.Nodes.Add(node);
            }

            Nodes.Add(rootNode);
            ExpandAll();

            if (IsKeepSelectNode == false)
            {
                SelectLastNode();
            }
            else
            {
                // The match uses the file path captured before Nodes.Clear. If that file no longer
                // exists, FirstOrDefault returns null and nothing is selected.
                SelectedNode = rootNode.Nodes.Cast<TreeNode>().FirstOrDefault(s => ((BaseEdid)s.Tag).FilePath == selectedFilePath);
            }

            this.LabelEdit = false;
        }

        /// <summary>
        /// 選択したNodeを保持したまま描画する
        /// </summary>
        private void DrawNodeToKeepSelect(object? sender, DrawTreeNodeEventArgs e)
        {
            System.Drawing.Font textFont = e.Node.NodeFont != null ? e.Node.NodeFont : this.Font;
            System.Drawing.Size textSize = TextRenderer.MeasureText(e.Node.Text, textFont);
            // The rectangle starts one pixel left of the node bounds and is two pixels wider than
            // the measured text, leaving a margin on each side.
            Rectangle textRect = new Rectangle(e.Bounds.X - 1, e.Bounds.Y, textSize.Width + 2, e.Bounds.Height);

            System.Drawing.Color textColor = e.Node.ForeColor != System.Drawing.Color.Empty ? e.Node.ForeColor : this.ForeColor;
            // The selected node uses system highlight colours, overriding any per-node or control
            // colour.
            if (e.Node == this.SelectedNode)
            {
                textColor = System.Drawing.SystemColors.HighlightText;
            }

            System.Drawing.Color backColor = e.Node.BackColor != System.Drawing.Color.Empty ? e.Node.BackColor : this.BackColor;
            if (e.Node == this.SelectedNode)
            {
                backColor = System.Drawing.SystemColors.Highlight;
            }

            using (SolidBrush backBrush = new SolidBrush(backColor))
            {
                // The background is filled before the text is drawn, so the text sits on top of
                // the fill.
                e.Graphics.FillRectangle(backBrush, textRect);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, textFont, textRect, textColor);
            }
        }

        private static Brush HighlightBrush = System.Drawing.SystemBrushes.MenuHighlight;

        /// <summary>
        /// チェックが入ったら親Nodeも連動して変化するようにする
        /// </summary>
        private void NodeAfterCheck(object? sender, TreeViewEventArgs e)
        {
            TreeNode childNode = e.Node;
            // Only a change on the root (Level 0) spreads to its children. Setting each child's
            // Checked fires this handler again, but at Level 1 it does nothing. A child's change
            // never updates the root.
            if (childNode.Level == 0)
            {
                foreach (TreeNode node in childNode.Nodes)
                {
                    node.Checked = childNode.Checked;
                }
            }
        }

        /// <summary>
        /// オブジェクトの破棄を行う
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The timer is stopped so its Tick no longer rebuilds the tree after disposal.
            Timer.Stop();
            base.Dispose(disposing);
        }
    }
}
