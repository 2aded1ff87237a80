/*
 * Holds one named value in a tree of EDID blocks, keyed by a comma-joined path of tags from the
 * root. Subscribe must run first: it records the parent and, when a dispatcher is given, registers
 * InvokeDispatch under the full path, so dispatched payloads replace the value and raise
 * ValueChanged. Readers get the value through GetValue, which hands out a clone when the value is
 * ICloneable, and Dispose removes the path from the dispatcher once.
 */
using ValnoLio;

namespace BRIVIRIO.EDIDUnsafe
{
    public class EDIDBlockItem : IStore, ISearchable, IBytesConvertible, IDisposable
    {
        public event EventHandler ValueChanged;
        protected bool disposedValue;

        /// <summary>
        /// Optional check used by CanSetValue; when it is null, every value is accepted.
        /// </summary>
        private Predicate<object> Predicate { get; set; }

        /// <summary>
        /// 親ブロック
        /// </summary>
        public ISearchable Parent { get; protected set; }

        /// <summary>
        /// ブロック名
        /// </summary>
        public virtual string Tag { get; protected set; }

        /// <summary>
        /// ブロックのデータ
        /// </summary>
        protected object Value { get; set; }

        /// <summary>
        /// デフォルト値
        /// </summary>
        public object DefaultValue { get; private set; }
        protected Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// ブロック情報を作成
        /// </summary>
        /// <param name="id">ブロック名</param>
        /// <param name="initData">ブロックのデータ</param>
        public EDIDBlockItem(string id, object initData = null, Predicate<object> predicate = null, object defaultValue = null)
        {
            Tag = id;
            Value = initData;
            Predicate = predicate;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// ブロック情報を登録
        /// </summary>
        /// <param name="parent">親ブロック</param>
        /// <param name="dispatcher">ディスパチャー</param>
        public virtual void Subscribe(ISearchable parent, Dispatcher dispatcher)
        {
            Parent = parent;
            Dispatcher = dispatcher;

            // Without a dispatcher, the item is linked to its parent but receives no updates.
            if (Dispatcher == null) { return; }

            // The key depends on Parent, so Parent must be assigned above before the key is built.
            string metaStoreID = GetFullPath();
            Dispatcher.Register(metaStoreID, InvokeDispatch);
        }

        public virtual byte[] ToBytes()
        {
            // Values that can serialize themselves take precedence; a raw byte array is returned
            // as it is, and any other value, including null, yields null.
            if (Value is IBytesConvertible value)
            {
                return value.ToBytes();
            }
            
            if (Value is byte[] bytes)
            {
                return bytes;
            }
            return null;
        }


        /// <summary>
        /// フルパスを取得
        /// </summary>
        /// <returns></returns>
        public string GetFullPath()
        {
            string path = Tag;

            if (Parent != null)
            {
                // Recurses up the parent chain, so each level adds its tag after a comma: a parent
                // path of "Base" and a tag of "Name" give "Base,Name".
                path = Parent.GetFullPath() + "," + path;
            }

            return path;
        }

        /// <summary>
        /// パスが一致する場合に値を取得
        /// </summary>
        /// <param name="blockName"></param>
        /// <returns></returns>
        public virtual object GetValue(string blockName)
        {
            string path = GetFullPath();

            object value = null;
            // Only an exact, case-sensitive match of the whole path returns the value; any other
            // name, including a shorter prefix, yields null.
            if (blockName == path)
            {
                value = GetValue();
            }

            return value;
        }

        /// <summary>
        /// 値を取得
        /// </summary>
        public object GetValue()
        {
            return SelectBaseObjectOrClone(Value);
        }

        /// <summary>
        /// <para>ブロック情報を更新</para>
        /// </summary>
        public void InvokeDispatch(APIData payload)
        {
            if (payload.Type != Tag)
            {
                new ArgumentException();
            }

            // The payload data replaces the value without passing through CanSetValue, and
            // listeners receive the tag and the new data in StoreEventArgs.
            Value = payload.Data;

            var args = new StoreEventArgs(Tag, payload.Data);
            ValueChanged?.Invoke(this, args);
        }


        /// <summary>
        /// ICloneable values are handed out as a Clone result, while any other value, including
        /// null, is returned as the stored reference itself.
        /// </summary>
        private object SelectBaseObjectOrClone(object baseObject)
        {
            if (baseObject is ICloneable copy)
            {
                return copy.Clone();
            }

            return baseObject;
        }

        public void Register(string id, EventHandler callback)
        {
            // Callbacks may only be attached under this item's own tag, not its full path; a
            // mismatch throws before anything is added.
            if (Tag != id) { throw new ArgumentException(); }
            ValueChanged += callback;
        }

        public bool CanSetValue(object value)
        {
            if (Predicate == null)
            { return true; }

            return Predicate(value);
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes later calls do nothing; the key is rebuilt from the current parent
            // chain, so it equals the registered key only while that chain is unchanged since
            // Subscribe.
            if (!disposedValue)
            {
                string metaStoreID = GetFullPath();
                Dispatcher?.Remove(metaStoreID);

                disposedValue = true;
            }
        }
    }
}
