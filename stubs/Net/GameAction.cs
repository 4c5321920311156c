// Stands in for the client networking framework's GameAction: the base of the ActionNNNN request classes.

/// <summary>
/// One request and its reply. Net creates the subclass "Action" + id, lets it write its parameters,
/// and on a later frame lets it decode the reply and hands GetResponseData() to the callback.
/// </summary>
public abstract class GameAction
{
    private readonly int _actionId;

    /// <summary>Makes the action with its id.</summary>
    protected GameAction(int actionId)
    {
        _actionId = actionId;
    }

    /// <summary>The action id.</summary>
    internal int ActionId
    {
        get { return _actionId; }
    }

    /// <summary>Writes the request's parameters.</summary>
    protected abstract void SendParameter(NetWriter writer, ActionParam actionParam);

    /// <summary>Reads the reply body, in the order the server writes it.</summary>
    protected abstract void DecodePackage(NetReader reader);

    /// <summary>The decoded reply (may be null).</summary>
    public abstract ActionResult GetResponseData();

    internal void WriteRequest(NetWriter writer, ActionParam actionParam)
    {
        SendParameter(writer, actionParam);
    }

    internal void ReadReply(NetReader reader)
    {
        DecodePackage(reader);
    }
}
