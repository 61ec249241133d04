/*
 * Selects whether a zlib stream compresses or decompresses; Compress is 0.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum CompressionMode
    {
        Compress,
        Decompress
    }
}
