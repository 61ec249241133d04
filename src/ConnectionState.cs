/*
 * Connection lifecycle states; NotConnected is 0, so an unset field reads NotConnected.
 */
using UnityEngine;

public enum ConnectionState
{
    NotConnected,
    AttemptingConnect,
    Connected,
    AwaitReconnect,
    AttemptingReconnect,
}
