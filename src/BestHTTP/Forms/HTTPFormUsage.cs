/*
 * Chooses how form data is sent; Automatic is 0 and therefore the default.
 */
namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        Automatic,
        UrlEncoded,
        Multipart,
        RawJSon,
        Unity
    }
}
