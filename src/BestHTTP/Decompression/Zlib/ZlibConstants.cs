namespace BestHTTP.Decompression.Zlib
{
    public static class ZlibConstants
    {
        /// <summary>
        /// The maximum number of window bits for the Deflate algorithm. 
        /// </summary>
        public const int WindowBitsMax = 15;  // 32K LZ77 window
        /// <summary>
        /// The default number of window bits for the Deflate algorithm. 
        /// </summary>
        public const int WindowBitsDefault = 15;

        /// <summary>
        /// Zlib return codes: 0 and positive values are non-error results, negative values are
        /// errors.
        /// </summary>
        public const int Z_OK = 0;
        public const int Z_STREAM_END = 1;
        public const int Z_NEED_DICT = 2;
        public const int Z_STREAM_ERROR = -2;
        public const int Z_DATA_ERROR = -3;
        public const int Z_BUF_ERROR = -5;

        /// <summary>
        /// The default buffer is 16384 bytes (16 KiB), sixteen times the 1024-byte minimum.
        /// </summary>
        public const int WorkingBufferSizeDefault = 16384;
        public const int WorkingBufferSizeMin = 1024;
    }
}
