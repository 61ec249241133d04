/*
 * Tags the stream wrapper format with values 1950 to 1952; default(ZlibStreamFlavor) is 0, which
 * matches no member.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum ZlibStreamFlavor
    {
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }
}
