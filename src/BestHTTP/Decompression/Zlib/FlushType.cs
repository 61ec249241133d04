/*
 * Lists five flush modes, from None at 0 up to Finish at 4.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum FlushType
    {
        None,
        Partial,
        Sync,
        Full,
        Finish
    }
}
