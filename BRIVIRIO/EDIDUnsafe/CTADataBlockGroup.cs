/*
 * Holds the data blocks of one CTA extension block as an observable list, answers lookups by type
 * and by search name, and serializes the blocks back to back. Subscribe attaches the parent and a
 * shared Dispatcher, and only then wires the change handlers, so items added before it are not
 * subscribed and removals before it dispose nothing. Once wired, each added item is subscribed to
 * this group, each removed item is disposed, and every change makes the parent CTABlock recompute
 * its byte offset and checksum. Add checks the parent's padding before inserting and can throw
 * CTABlockOverException.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using BRIVIRIO.EDIDUnsafe.Interface;
using ValnoLio;
using System.Collections.Generic;

namespace BRIVIRIO.EDIDUnsafe
{
    public class CTADataBlockGroup : ObservableCollection<EDIDBlockItem>, ISearchable, IBlockName
    {
        public static string BlockName { get; } = "DataBlock";
        #region Props
        /// <summary>
        /// Path segment used by GetFullPath; subclasses may override it.
        /// </summary>
        public virtual string Tag { get; protected set; } = "DataBlock";
        private ISearchable Parent { get; set; }
        private Dispatcher Dispatcher { get; set; }
        #endregion

        #region Event
        /// <summary>
        /// Relays change events from descriptor-bearing child blocks; SubscribeToAddItem hands
        /// RaiseEventDataBlockInnerItemChanged to each such child as its callback.
        /// </summary>
        public event NotifyCollectionChangedEventHandler? DataBlockInnerItemChanged;
        #endregion


        public CTADataBlockGroup()
        {

        }

        #region ISearchable
        /// <summary>
        /// Asks each block in list order and returns the first non-null answer, or null when none
        /// match or the list is empty.
        /// </summary>
        public object? GetValue(string blockName)
        {
            foreach (var block in this)
            {
                object? returnObj = block.GetValue(blockName);
                if (returnObj is not null)
                {
                    return returnObj;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Blocks are disposed here before Clear because Clear raises a Reset event, which
        /// DisposeItem ignores since it only handles Remove.
        /// </summary>
        public void ClearBlock()
        {
            foreach (var block in this)
            {
                block.Dispose();
            }
            this.Clear();
        }

        /// <summary>
        /// Compares exact runtime types, so subclasses of type are not counted.
        /// </summary>
        public int GetBlockCount(Type type)
        {
            int count = 0;
            foreach (var block in this)
            {
                if (block.GetType() == type)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// number is a 1-based ordinal among blocks of exactly type; with two such blocks, number 2
        /// returns the second and number 3 returns null.
        /// </summary>
        public EDIDBlockItem? GetBlock(Type type, int number)
        {
            int count = 0;
            foreach (var block in this)
            {
                if (block.GetType() == type)
                {
                    count++;
                }
                if (number == count)
                {
                    return block;
                }
            }
            return null;
        }
        public ReadOnlyCollection<EDIDBlockItem> GetBlocks(Type type)
        {
            List<EDIDBlockItem> blocks = new List<EDIDBlockItem>();
            foreach(var block in this)
            {
                if(block.GetType() == type)
                {
                    blocks.Add(block);
                }
            }

            return new ReadOnlyCollection<EDIDBlockItem>(blocks);
        }

        /// <summary>
        /// Locates the number-th block of type the same way as GetBlock; if there is none, index
        /// ends equal to Count and the base RemoveAt throws ArgumentOutOfRangeException. The
        /// removal raises a Remove event, so once handlers are set DisposeItem disposes the block.
        /// </summary>
        public void RemoveAt(Type type, int number)
        {
            int count = 0;
            int index = 0;
            foreach (var block in this)
            {
                if (block.GetType() == type)
                {
                    count++;
                }
                if (number == count) { break; }

                index++;
            }
            this.RemoveAt(index);
        }

        /// <summary>
        /// Hides rather than overrides the base Add, so the length check runs only when called
        /// through this type; Insert or a call through a Collection reference skips it.
        /// </summary>
        public new void Add(EDIDBlockItem item)
        {
            ValidateCTABlockLength(item);
            base.Add(item);
        }

        #region Serialization
        /// <summary>
        /// Concatenates each block's bytes in list order; blocks returning null add nothing, and an
        /// empty group yields an empty array.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> bytes = new List<byte>();
            foreach (var e in this)
            {
                byte[]? temp = e.ToBytes();
                if (temp != null)
                {
                    bytes.AddRange(temp);
                }
            }
            return bytes.ToArray();
        }

        public void Subscribe(ISearchable parent, Dispatcher dispatcher)
        {
            this.Parent = parent;
            this.Dispatcher = dispatcher;

            // Calling Subscribe again replaces parent and dispatcher without doubling handlers,
            // because SetEventHandler removes them first.
            SetEventHandler();
        }
        /// <summary>
        /// Builds a comma-separated path from the root down, e.g. a parent path P gives
        /// "P,DataBlock" for the default tag.
        /// </summary>
        public string GetFullPath()
        {
            string path = Tag;
            if (Parent != null)
            {
                path = Parent.GetFullPath() + "," + path;
            }
            return path;
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// Gives each new item this group as parent and the shared dispatcher. Descriptor-bearing
        /// blocks also get the parent CTABlock and a callback into DataBlockInnerItemChanged, which
        /// requires Parent to be a CTABlock when such a block is added.
        /// </summary>
        private void SubscribeToAddItem(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Add)
            {
                return;
            }

            foreach (var item in e.NewItems)
            {
                ((ISearchable)item).Subscribe(this, Dispatcher);
                if (item is HasDescrptorCTADataBlock)
                {
                    HasDescrptorCTADataBlock child = (HasDescrptorCTADataBlock)item;
                    CTABlock parent = (CTABlock)Parent;
                    child.SubscribeCTABlock(parent, RaiseEventDataBlockInnerItemChanged);
                }
            }
        }

        private void DisposeItem(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Remove)
            {
                return;
            }
            foreach (var item in e.OldItems)
            {
                ((EDIDBlockItem)item).Dispose();
            }
        }

        /// <summary>
        /// Throws when the block's minimum size exceeds the parent's remaining padding: with
        /// PaddingLength 10 and a block needing 15 bytes, 10 - 15 is negative. Nothing is checked
        /// when Parent is not a CTABlock, and an InvalidOperationException during the check is
        /// swallowed, so the block is still added.
        /// </summary>
        private void ValidateCTABlockLength(EDIDBlockItem block)
        {
            try
            {
                if (Parent is CTABlock)
                {
                    CTABlock cta = (CTABlock)Parent;
                    int length = GetMinLengthOfBlockByte(block);
                    if (cta.PaddingLength - length < 0)
                    {
                        // はみ出しような気がするなら例外発行
                        throw new CTABlockOverException();
                    }
                }
            }
            catch (CTABlockOverException)
            {
                throw;
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Runs on every action, including Reset from Clear, recomputing the byte offset first and
        /// the checksum second.
        /// </summary>
        private void OnCalculationCTABlock(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Parent is CTABlock)
            {
                CTABlock parent = (CTABlock)Parent;
                parent.AutoCalculateByteNumberOffset();
                parent.AutoCalculateCheckSum();
            }
        }

        private void RaiseEventDataBlockInnerItemChanged(NotifyCollectionChangedEventArgs e)
        {
            DataBlockInnerItemChanged?.Invoke(this, e);
        }
        #endregion

        #region Event Handler
        private void SetEventHandler()
        {
            RemoveEventHandler();

            // Handlers run in the order added, so new items are subscribed and old ones disposed
            // before the parent recomputes.
            CollectionChanged += SubscribeToAddItem;
            CollectionChanged += DisposeItem;

            CollectionChanged += OnCalculationCTABlock;
        }

        private void RemoveEventHandler()
        {
            CollectionChanged -= SubscribeToAddItem;
            CollectionChanged -= DisposeItem;

            CollectionChanged -= OnCalculationCTABlock;
        }
        #endregion

        /// <summary>
        /// Variable-length blocks report a fixed minimum (15 for HDMI14bVendorSpecificBlock)
        /// instead of their current size; other blocks are serialized to measure them.
        /// </summary>
        private int GetMinLengthOfBlockByte(EDIDBlockItem block)
        {
            if (block is IVariableLengthBlock)
            {
                return ((IVariableLengthBlock)block).BlockMinLength;
            }
            else
            {
                return block.ToBytes().Length;
            }
        }
    }

    /// <summary>
    /// Thrown by the length checks here and in HasDescrptorCTADataBlock when a block would not fit
    /// in the CTA block's padding.
    /// </summary>
    public class CTABlockOverException : Exception
    {
        public CTABlockOverException() : base() { }
    }
    public class DataBlockOverException : Exception
    {
        public DataBlockOverException() : base() { }
    }
}
