// Stand-in for the InternetReachabilityVerifier asset: reports NetVerified while any network interface (loopback included) is up.
using System.Net.NetworkInformation;
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status { Offline, NetVerified }

    public Status status
    {
        get
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                if (ni.OperationalStatus == OperationalStatus.Up) return Status.NetVerified;
            return Status.Offline;
        }
    }
}
