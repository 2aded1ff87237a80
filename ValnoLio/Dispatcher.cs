namespace ValnoLio;

/// <summary>
/// Routes a payload synchronously to the callback registered under exactly its key. An unknown key
/// is ignored, registering a known key replaces its callback, and removing an unknown key does nothing.
/// </summary>
public class Dispatcher
{
    private readonly object gate = new object();
    private readonly Dictionary<string, Action<APIData>> callbacks = new Dictionary<string, Action<APIData>>(StringComparer.Ordinal);

    public void Register(string id, Action<APIData> callback)
    {
        lock (gate) { callbacks[id] = callback; }
    }

    public bool Remove(string id)
    {
        if (id == null) { return false; }
        lock (gate) { return callbacks.Remove(id); }
    }

    public void Dispatch(string id, object data) => Dispatch(new APIData(id, data));

    public void Dispatch(APIData payload)
    {
        Action<APIData> callback;
        lock (gate) { callbacks.TryGetValue(payload.Type ?? "", out callback); }
        // Runs outside the lock: store events may start further dispatches.
        callback?.Invoke(payload);
    }
}

/// <summary>
/// A dispatch: Type is the key (a store ID or an item's full path), Data the new value.
/// </summary>
public class APIData
{
    public APIData(string type, object data)
    {
        Type = type;
        Data = data;
    }

    public string Type { get; }
    public object Data { get; }
}

public interface IStore
{
    event EventHandler ValueChanged;
    object GetValue();
    void InvokeDispatch(APIData payload);
    void Register(string id, EventHandler callback);
}

public class StoreEventArgs : EventArgs
{
    public StoreEventArgs(string id, object value)
    {
        ID = id;
        Value = value;
    }

    public string ID { get; }
    public object Value { get; }
}
