// Stands in for the client networking framework's NetWriter: the server address, the signing key and a
// request's parameters (sent as a form body, see stubs/GameServer/GameServer.cs for the wire format).
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>Builds one request body: ActionId, the written parameters and the signature.</summary>
public class NetWriter
{
    private static string _url;
    private static string _md5Key = "";
    private readonly StringBuilder _body;

    internal NetWriter(int actionId)
    {
        _body = new StringBuilder("ActionId=" + actionId.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Sets the server address. The setting GAME_SERVER (host:port) takes its place; without it no
    /// address is called and every request fails.
    /// </summary>
    public static void SetUrl(string url)
    {
        string server = Environment.GetEnvironmentVariable("GAME_SERVER");
        if (string.IsNullOrEmpty(server))
        {
            _url = null;
            Debug.LogWarning("GAME_SERVER is not set; " + url + " is not called");
            return;
        }
        _url = "http://" + server + "/";
    }

    /// <summary>Sets the key that signs the requests.</summary>
    public static void SetMd5Key(string key)
    {
        _md5Key = key ?? "";
    }

    /// <summary>Writes a string parameter.</summary>
    public void writeString(string key, string value)
    {
        Add(key, value ?? "");
    }

    /// <summary>Writes an int parameter.</summary>
    public void writeInt32(string key, int value)
    {
        Add(key, value.ToString(CultureInfo.InvariantCulture));
    }

    internal static string Url
    {
        get { return _url; }
    }

    /// <summary>The form body, signed: md5hex(body + key) as the last field.</summary>
    internal string ToBody()
    {
        string body = _body.ToString();
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(body + _md5Key));
        return body + "&Sign=" + Convert.ToHexString(hash).ToLowerInvariant();
    }

    private void Add(string key, string value)
    {
        _body.Append('&').Append(Uri.EscapeDataString(key)).Append('=').Append(Uri.EscapeDataString(value));
    }
}
