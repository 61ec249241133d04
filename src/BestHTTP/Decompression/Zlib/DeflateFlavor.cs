/*
 * Internal enum naming three deflate variants, Store, Fast and Slow, numbered 0 to 2.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }
}
