// Stands in for the client networking framework's NetReader: reads a binary reply (header, then the body
// in the order the request class reads it; see stubs/GameServer/GameServer.cs for the wire format).
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>Reads one reply package.</summary>
public class NetReader
{
    private readonly MemoryStream _stream;
    private readonly BinaryReader _reader;
    private readonly Stack<long> _recordEnds = new Stack<long>();

    internal NetReader(byte[] data)
    {
        _stream = new MemoryStream(data, false);
        _reader = new BinaryReader(_stream, Encoding.UTF8);
        StatusCode = getInt();
        Description = readString();
        ActionId = getInt();
    }

    /// <summary>True when the server handled the request (StatusCode 0).</summary>
    public bool Success
    {
        get { return StatusCode == 0; }
    }

    /// <summary>The action id of the reply.</summary>
    public int ActionId { get; private set; }

    /// <summary>0 when handled, else the server's error code.</summary>
    public int StatusCode { get; private set; }

    /// <summary>The server's error text ("" when handled).</summary>
    public string Description { get; private set; }

    /// <summary>Reads an int32.</summary>
    public int getInt()
    {
        return _reader.ReadInt32();
    }

    /// <summary>Reads a float.</summary>
    public float getFloat()
    {
        return _reader.ReadSingle();
    }

    /// <summary>Reads a byte.</summary>
    public byte getByte()
    {
        return _reader.ReadByte();
    }

    /// <summary>Reads a length-prefixed UTF-8 string.</summary>
    public string readString()
    {
        int length = _reader.ReadInt32();
        if (length < 0 || length > _stream.Length - _stream.Position)
        {
            throw new EndOfStreamException("string of " + length + " bytes past the end of the reply");
        }
        return Encoding.UTF8.GetString(_reader.ReadBytes(length));
    }

    /// <summary>Starts a record: reads its byte count.</summary>
    public void recordBegin()
    {
        int length = _reader.ReadInt32();
        _recordEnds.Push(_stream.Position + length);
    }

    /// <summary>Ends the record: moves past whatever of it was not read.</summary>
    public void recordEnd()
    {
        _stream.Position = _recordEnds.Pop();
    }
}
