/*
 * Names zlib compression levels 0 to 9, with aliases sharing values: None equals Level0 (0),
 * Default equals Level6 (6).
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum CompressionLevel
    {
        None = 0,
        Level0 = 0,
        BestSpeed = 1,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        Level5 = 5,
        Default = 6,
        Level6 = 6,
        Level7 = 7,
        Level8 = 8,
        BestCompression = 9,
        Level9 = 9
    }
}
