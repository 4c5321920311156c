// Stands in for the client networking framework's ActionParam: the values a caller hands to a request class.
using System;
using System.Collections.Generic;

/// <summary>Request values by key.</summary>
public class ActionParam
{
    private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    /// <summary>Sets a value (string or int).</summary>
    public object this[string key]
    {
        set { _values[key] = value; }
    }

    /// <summary>The value as T; default(T) when the key is missing.</summary>
    public T Get<T>(string key)
    {
        return ValueAs<T>(_values, key);
    }

    internal static T ValueAs<T>(Dictionary<string, object> values, string key)
    {
        object v;
        if (!values.TryGetValue(key, out v) || v == null)
        {
            return default(T);
        }
        if (v is T)
        {
            return (T)v;
        }
        return (T)Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
    }
}
