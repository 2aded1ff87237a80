namespace ValnoLio.Generic;

/// <summary>
/// A typed Store: GetValue returns the stored value (a clone where it is ICloneable) as T.
/// </summary>
public class Store<T> : ValnoLio.Store
{
    public Store(string id, T initData, Dispatcher initDispatcher) : base(id, initData, initDispatcher)
    {
    }

    public new T GetValue() => (T)base.GetValue();

    public event EventHandler OnValueChanged
    {
        add { ValueChanged += value; }
        remove { ValueChanged -= value; }
    }
}

public class StoreDispatcherPair<T>
{
    public StoreDispatcherPair(Store<T> store, Dispatcher dispatcher)
    {
        Store = store;
        Dispatcher = dispatcher;
    }

    public Store<T> Store { get; }
    public Dispatcher Dispatcher { get; }
}
