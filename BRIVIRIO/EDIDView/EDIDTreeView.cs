using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDView
{
    /// <summary>
    /// The blocks of an EDID as a tree: one node per block item, tagged with a DisplaySwitcherKey
    /// when the item holds a value. While AutoUpdate is on, the tree is rebuilt when data blocks
    /// are added or removed.
    /// </summary>
    public class EDIDTreeView : TreeView
    {
        private EDIDBlock EDID { get; set; }
        private bool IsAutoUpdate { get; set; }

        public event EventHandler NodesRefreshed;

        public void Subscribe(EDIDBlock edid)
        {
            EDID = edid;
            EDID.CTA.DataBlock.CollectionChanged += (sender, e) => IfNeededUpdateDisplay();
            EDID.CTA.DataBlock.DataBlockInnerItemChanged += (sender, e) => IfNeededUpdateDisplay();
        }

        public void AutoUpdate(bool isAutoUpdate)
        {
            IsAutoUpdate = isAutoUpdate;
        }

        public void UpdateDisplay()
        {
            BeginUpdate();
            Nodes.Clear();
            var root = AddNode(Nodes, EDID.Tag, EDID);
            var baseNode = AddNode(root.Nodes, EDID.Base.Tag, EDID.Base);
            foreach (var item in new[] { EDID.Base.HeaderBlock, EDID.Base.ProductIdentificationBlock, EDID.Base.EDIDStructureBlock, EDID.Base.BasicDisplayParametersBlock,
                EDID.Base.PhotophorBlock, EDID.Base.EstablishedTimingsBlock, EDID.Base.StandardTimingsBlock })
            {
                AddNode(baseNode.Nodes, item.Tag, item);
            }
            AddDescriptors(baseNode, EDID.Base.DetailedTimingDescriptionBlock);
            AddNode(baseNode.Nodes, EDID.Base.ExtensionFlagBlock.Tag, EDID.Base.ExtensionFlagBlock);
            AddNode(baseNode.Nodes, EDID.Base.CheckSumBlock.Tag, EDID.Base.CheckSumBlock);

            var ctaNode = AddNode(root.Nodes, EDID.CTA.Tag, EDID.CTA);
            AddNode(ctaNode.Nodes, EDID.CTA.HeaderBlock.Tag, EDID.CTA.HeaderBlock);
            var dataBlockNode = ctaNode.Nodes.Add(EDID.CTA.DataBlock.Tag);
            foreach (var block in EDID.CTA.DataBlock)
            {
                var blockNode = AddNode(dataBlockNode.Nodes, block.Tag, block);
                if (block is HasDescrptorCTADataBlock descriptors)
                {
                    for (int i = 0; i < descriptors.Count; i++)
                    {
                        AddNode(blockNode.Nodes, $"{i + 1}", descriptors[i]);
                    }
                }
            }
            AddDescriptors(ctaNode, EDID.CTA.DetailedTimingDescription);
            AddNode(ctaNode.Nodes, EDID.CTA.CheckSumBlock.Tag, EDID.CTA.CheckSumBlock);
            ExpandAll();
            EndUpdate();
            NodesRefreshed?.Invoke(this, EventArgs.Empty);
        }

        public void SelectBaseBlockHeader()
        {
            SelectedNode = Find(Nodes, EDID.Base.HeaderBlock.GetFullPath());
        }

        private void IfNeededUpdateDisplay()
        {
            if (IsAutoUpdate)
            {
                UpdateDisplay();
            }
        }

        private void AddDescriptors(TreeNode parent, DetailedTimingDescription descriptors)
        {
            var node = parent.Nodes.Add(descriptors.Tag);
            for (int i = 0; i < descriptors.Count; i++)
            {
                AddNode(node.Nodes, $"Descriptor {i + 1}", descriptors[i]);
            }
        }

        private static TreeNode AddNode(TreeNodeCollection nodes, string text, EDIDBlockItem item)
        {
            var node = nodes.Add(text);
            if (item.GetValue() != null)
            {
                node.Tag = new DisplaySwitcherKey(item.GetFullPath());
            }
            return node;
        }

        private static TreeNode Find(TreeNodeCollection nodes, string path)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is DisplaySwitcherKey key && key.Path == path) return node;
                var found = Find(node.Nodes, path);
                if (found != null) return found;
            }
            return null;
        }
    }
}
