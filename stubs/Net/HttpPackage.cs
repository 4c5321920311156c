// Stands in for the client networking framework's HttpPackage: one request on its way and its reply.
using System;

/// <summary>A sent request: its action, callback, and the reply bytes or the transport error.</summary>
public class HttpPackage
{
    internal GameAction Action;
    internal Action<ActionResult> Callback;
    internal bool ShowLoading;
    /// <summary>Net's frame count when it was sent; the reply is handled on a later frame.</summary>
    internal int Frame;
    internal byte[] Data;
    internal string Session;
    internal string Error;
}
