/*
 * Contract for SignalR authenticators exposing a pre-auth flag, success and failure events, a
 * start call and per-request preparation chosen by RequestTypes.
 */
namespace BestHTTP.SignalR.Authentication
{
    public interface IAuthenticationProvider
    {
        bool IsPreAuthRequired { get; }

        event OnAuthenticationSuccededDelegate OnAuthenticationSucceded;
        event OnAuthenticationFailedDelegate OnAuthenticationFailed;

        void StartAuthentication();
        void PrepareRequest(HTTPRequest request, RequestTypes type);
    }
}
