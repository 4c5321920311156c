// Stands in for the client networking framework's ActionResult: the values a request class decoded.
using System.Collections.Generic;

/// <summary>Reply values by key.</summary>
public class ActionResult
{
    private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    /// <summary>A value (int, string, bool or float); null when the key is missing.</summary>
    public object this[string key]
    {
        get
        {
            object v;
            return _values.TryGetValue(key, out v) ? v : null;
        }
        set { _values[key] = value; }
    }

    /// <summary>The value as T; default(T) when the key is missing.</summary>
    public T Get<T>(string key)
    {
        return ActionParam.ValueAs<T>(_values, key);
    }
}
