/*
 * Declares internal block types 0 to 2 and the compress or decompress direction.
 */
namespace Unity.IO.Compression
{
    internal enum BlockType
    {
        Uncompressed = 0,
        Static = 1,
        Dynamic = 2
    }

    public enum CompressionMode
    {
        Decompress = 0,
        Compress = 1
    }
}
