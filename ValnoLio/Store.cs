using System;
using System.Linq;

namespace ValnoLio;

/// <summary>
/// The Store class represents a centralized store for managing application data.
/// It implements the IStore interface and provides methods for initializing the store,
/// registering for data updates from the dispatcher, retrieving data,
/// invoking dispatch events, and selecting base objects or clones.
/// </summary>
public class Store : IStore
{
    public event EventHandler ValueChanged;
    public string ID { get; private set; }
    private Dispatcher Dispatcher { get; set; }
    private object Value { get; set; }

    public Store(string id, object initData, Dispatcher initDispatcher)
    {
        ID = id;
        Value = initData;
        Dispatcher = initDispatcher;
        // Runs last because registration uses ID.
        Initialize();
    }

    private void Initialize()
    {
        Subscribe();
    }

    private void Subscribe()
    {
        // Without a dispatcher the store keeps its initial value until InvokeDispatch is called
        // directly.
        if (Dispatcher == null)
        {
            return;
        }
        Dispatcher.Register(ID, InvokeDispatch);
    }

    public object GetValue()
    {
        return SelectBaseObjectOrClone(Value);
    }

    public void InvokeDispatch(APIData payload)
    {
        if (payload.Type != ID)
        {
            throw new ArgumentException();
        }
        Value = payload.Data;

        // Listeners receive GetValue's result, so a cloneable value reaches them as a clone rather
        // than the stored instance.
        StoreEventArgs args = new StoreEventArgs(ID, GetValue());

        if (ValueChanged != null)
        {
            ValueChanged(this, args);
        }
    }

    private object SelectBaseObjectOrClone(object baseObject)
    {
        // Non-cloneable values, and null, are returned as the stored reference itself.
        if (baseObject is ICloneable cloneable)
        {
            return cloneable.Clone();
        }

        return baseObject;
    }

    public void Register(string id, EventHandler callback)
    {
        // Only callbacks addressed to this store's ID are accepted.
        if (ID != id)
        {
            throw new ArgumentException();
        }
        ValueChanged += callback;
    }
}
