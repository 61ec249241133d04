/*
 * Failure callback receiving the provider that failed and a reason string.
 */
namespace BestHTTP.SignalR.Authentication
{
    public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);
}
