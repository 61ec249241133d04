/*
 * Success callback receiving only the IAuthenticationProvider, with no further data.
 */
namespace BestHTTP.SignalR.Authentication
{
    public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
}
