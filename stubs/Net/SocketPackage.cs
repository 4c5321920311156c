// Stands in for the client networking framework's SocketPackage: one package the server pushed.

/// <summary>A pushed package (1007, 1202, 1204): reply bytes decoded by the class "Action" + id.</summary>
public class SocketPackage
{
    internal byte[] Data;

    internal SocketPackage(byte[] data)
    {
        Data = data;
    }
}
