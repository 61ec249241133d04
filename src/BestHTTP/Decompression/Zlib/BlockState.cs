namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Result of a deflate step, from needing more data to fully finished.
    /// </summary>
    internal enum BlockState
    {
        // block not completed, need more input or more output
        NeedMore,

        // block flush performed
        BlockDone,

        // finish started, need only more output at next deflate
        FinishStarted,

        // finish done, accept no more input or output
        FinishDone
    }
}
