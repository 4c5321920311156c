// Stands in for the game server's reply packing: the binary reply that stubs/Net/NetReader reads.
using System.IO;
using System.Text;

namespace GameServerStandIn
{
    /// <summary>
    /// Writes one reply package: StatusCode, Description, ActionId, then the body values in the
    /// order the client class reads them. Little-endian; a string is its UTF-8 byte count (int32)
    /// followed by the bytes; a record is its byte count (int32) followed by its values.
    /// </summary>
    public class ReplyWriter
    {
        private readonly MemoryStream _stream = new MemoryStream();
        private readonly BinaryWriter _writer;
        private MemoryStream _record;
        private BinaryWriter _recordWriter;

        /// <summary>Starts a package with its header.</summary>
        public ReplyWriter(int statusCode, string description, int actionId)
        {
            _writer = new BinaryWriter(_stream, Encoding.UTF8);
            Int(statusCode);
            Str(description);
            Int(actionId);
        }

        /// <summary>Writes an int32.</summary>
        public ReplyWriter Int(int value)
        {
            Current().Write(value);
            return this;
        }

        /// <summary>Writes a float.</summary>
        public ReplyWriter Float(float value)
        {
            Current().Write(value);
            return this;
        }

        /// <summary>Writes one byte.</summary>
        public ReplyWriter Byte(byte value)
        {
            Current().Write(value);
            return this;
        }

        /// <summary>Writes a length-prefixed UTF-8 string; null is written as "".</summary>
        public ReplyWriter Str(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            Current().Write(bytes.Length);
            Current().Write(bytes);
            return this;
        }

        /// <summary>Opens a record: the values written until RecordEnd are prefixed with their byte count.</summary>
        public ReplyWriter RecordBegin()
        {
            _record = new MemoryStream();
            _recordWriter = new BinaryWriter(_record, Encoding.UTF8);
            return this;
        }

        /// <summary>Closes the open record.</summary>
        public ReplyWriter RecordEnd()
        {
            byte[] record = _record.ToArray();
            _record = null;
            _recordWriter = null;
            _writer.Write(record.Length);
            _writer.Write(record);
            return this;
        }

        /// <summary>The finished package.</summary>
        public byte[] ToArray()
        {
            _writer.Flush();
            return _stream.ToArray();
        }

        private BinaryWriter Current()
        {
            return _recordWriter ?? _writer;
        }
    }
}
