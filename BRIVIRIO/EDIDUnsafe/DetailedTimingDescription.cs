/*
 * Keeps an observable list of detailed timing descriptor stores, each an EDIDBlockItem named with
 * a fresh GUID and starting from DetailedTimingDefinition.Empty. The collection-changed handler
 * subscribes each added item to this object and its current Dispatcher. Subscribe later rewires
 * all of them once a parent and Dispatcher are known. When the parent is a CTABlock, Add first
 * checks that the parent's padding still has room for one 18-byte descriptor. GetValue,
 * Descriptors and ToBytes walk the list in order.
 */
using ValnoLio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace BRIVIRIO.EDIDUnsafe
{
    public class DetailedTimingDescription : ISearchable, IBytesConvertible, IBlockName
    {
        public static string BlockName { get; } = "DetailedTimingDescription";
        public virtual string Tag { get; protected set; } = "DetailedTimingDescription";

        private ISearchable? Parent { get; set; }
        /// <summary>
        /// Size of one descriptor, compared against a CTA parent's remaining padding.
        /// </summary>
        private readonly int DescriptorByteLength = 18;
        private Dispatcher? Dispatcher { get; set; }

        private ObservableCollection<EDIDBlockItem> Blocks { get; set; }
        public event NotifyCollectionChangedEventHandler? CollectionChanged;

        public EDIDBlockItem this[int index] => Blocks[index];
        /// <summary>
        /// Returns -1 only when the list is null, which is distinct from 0 for an empty list.
        /// </summary>
        public int Count
        {
            get
            {
                if(Blocks is null) { return -1; }
                return Blocks.Count();
            }
        }

        /// <summary>
        /// Collects each store's current value in list order; the result is null only when the list
        /// is null.
        /// </summary>
        public IEnumerable<object>? Descriptors { 
            get
            {
                if (Blocks is null) { return null; }
                var values = new List<object>();
                foreach (var item in Blocks) { values.Add(item.GetValue()); }
                return values;
            }   
        }
        public DetailedTimingDescription()
        {
            Blocks = new ObservableCollection<EDIDBlockItem>();
            Blocks.CollectionChanged += BlocksChanged;
        }
        /// <summary>
        /// The capacity check runs before the new store exists, so a CTABlockOverException leaves
        /// the list unchanged. The GUID name keeps store names distinct between descriptors.
        /// </summary>
        public void Add()
        {
            ValidateCTABlockLength();
            var block = new EDIDBlockItem($"{Guid.NewGuid().ToString()}",DetailedTimingDefinition.Empty,null, null);
            Blocks.Add(block);
        }
        public void RemoveAt(int index)
        {
            Blocks.RemoveAt(index);
        }
        public void Clear()
        {
            Blocks.Clear();
        }

        /// <summary>
        /// Re-subscribes every existing store with the new Dispatcher. This matters for stores
        /// added before this call, which were subscribed while Dispatcher was still null.
        /// </summary>
        public void Subscribe(ISearchable parent, Dispatcher dispatcher)
        {
            Parent = parent;
            Dispatcher = dispatcher;
            foreach(var block in Blocks)
            {
                block.Subscribe(this, Dispatcher);
            }
        }
        /// <summary>
        /// Joins tags with commas from the root down; for example, a parent path of A,B gives
        /// A,B,DetailedTimingDescription.
        /// </summary>
        public string GetFullPath()
        {
            var path = Tag;
            if (Parent is not null)
            {
                path = Parent.GetFullPath() + "," + path;
            }
            return path;
        }
        /// <summary>
        /// Returns the first store's non-null answer, or null when no store matches or the list is
        /// empty.
        /// </summary>
        public object? GetValue(string blockName)    
        {
            object? value = null;
            foreach (var block in Blocks) 
            {
                value = block.GetValue(blockName);
                if(value is not null) { return value; }
            }
            return value;
        }

        private void BlocksChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            SubscribeToAddItem(e);

            if(CollectionChanged is not null)
            {
                CollectionChanged(sender, e);
            }
        }

        /// <summary>
        /// Only the Add action is handled, so removed or replaced items are not subscribed or
        /// unsubscribed here. An item added before Subscribe gets a null Dispatcher until Subscribe
        /// runs.
        /// </summary>
        private void SubscribeToAddItem(NotifyCollectionChangedEventArgs e)
        {
            if(e.Action != NotifyCollectionChangedAction.Add) { return; }
            foreach(var item in e.NewItems)
            {
                ((ISearchable)item).Subscribe(this, Dispatcher);
            }
        }

        public byte[] ToBytes()
        {
            var bytes = new List<byte>();
            foreach (var item in Blocks) { bytes.AddRange(item.ToBytes()); }
            return bytes.ToArray();
        }
        /// <summary>
        /// Throws when the CTA parent's padding cannot fit another 18-byte descriptor: a padding of
        /// 17 gives -1 and throws, while 18 gives 0 and passes. An InvalidOperationException from
        /// reading PaddingLength is swallowed, so the add goes ahead.
        /// </summary>
        private void ValidateCTABlockLength()
        {
            if (Parent is CTABlock)
            {
                var cta = (CTABlock)Parent;
                 try
                {
                    if(cta.PaddingLength - DescriptorByteLength < 0)
                    {
                        throw new CTABlockOverException();
                    }
                }
                catch(CTABlockOverException) { throw; }
                catch(InvalidOperationException) { }
            }
        }
    }
}
