/*
 * Base for data blocks that hold child blocks: it keeps them in a protected list, exposes them
 * read-only by index and enumeration, and raises collection-changed events through protected
 * helpers for subclasses to call. After SubscribeCTABlock, those events are forwarded to the
 * owning group's DataBlockInnerItemChanged, and ValidateCTABlockLength checks the CTA block's
 * remaining padding. Disposal removes this block's path from the Dispatcher and disposes every
 * child.
 */
using BRIVIRIO.EDIDUnsafe.Interface;
using ValnoLio;
using System.Collections;
using System.Collections.Specialized;

namespace BRIVIRIO.EDIDUnsafe
{
    public class HasDescrptorCTADataBlock : EDIDBlockItem, IEnumerable<EDIDBlockItem>, INotifyCollectionChanged, IHasDescrptorCTADataBlock
    {
        #region Props
        public event NotifyCollectionChangedEventHandler? CollectionChanged;

        protected List<EDIDBlockItem> Blocks { get; set; }
        protected CTABlock CTABlock { get; set; }
        /// <summary>
        /// Bytes one more child needs; subclasses can override the default of 1.
        /// </summary>
        protected virtual int DescriptorByteLength { get; } = 1;
        #endregion

        public HasDescrptorCTADataBlock(string id = "") : base(id)
        {
            Blocks = new List<EDIDBlockItem>();
        }

        #region Property
        public int Count { get => Blocks.Count; }

        public EDIDBlockItem this[int index]
        {
            get { return Blocks[index]; }
        }
        #endregion


        #region Validation
        /// <summary>
        /// Each call adds another forwarding handler, so subscribing twice delivers each event
        /// twice.
        /// </summary>
        public void SubscribeCTABlock(CTABlock ctaBlock, Action<NotifyCollectionChangedEventArgs> raiseEventDataBlockInnerItemChanged)
        {
            this.CTABlock = ctaBlock;
            CollectionChanged += (sender, e) =>
            {
                raiseEventDataBlockInnerItemChanged.Invoke(e);
            };
        }

        /// <summary>
        /// Does nothing until SubscribeCTABlock has run. With PaddingLength 0 and the default
        /// length 1, 0 - 1 is negative and CTABlockOverException is thrown; an
        /// InvalidOperationException during the check is swallowed.
        /// </summary>
        protected void ValidateCTABlockLength()
        {
            if (CTABlock == null)
            {
                return;
            }
            try
            {
                if (CTABlock.PaddingLength - DescriptorByteLength < 0)
                {
                    throw new CTABlockOverException();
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
        /// Wraps the single item in a list, which becomes NewItems of the event; nothing is built
        /// when no handler is attached.
        /// </summary>
        protected void RaiseEventInAddItem(EDIDBlockItem item)
        {
            if (CollectionChanged != null)
            {
                var list = new List<EDIDBlockItem>() { item };
                var arg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list);
                CollectionChanged(this, arg);
            }
        }

        protected void RaiseEventInRemovedItem(EDIDBlockItem item)
        {
            if (CollectionChanged != null)
            {
                var list = new List<EDIDBlockItem>() { item };
                var arg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, list);
                CollectionChanged(this, arg);
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// disposedValue makes repeat calls do nothing; the path is removed before the children are
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                Dispatcher.Remove(GetFullPath());
                foreach (var item in this)
                {
                    item.Dispose();
                }

                disposedValue = true;
            }
        }
        #endregion

        #region IEnumerable
        public IEnumerator<EDIDBlockItem> GetEnumerator()
        {
            return Blocks.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Blocks.GetEnumerator();
        }
        #endregion
    }
}
