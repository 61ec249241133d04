using UnityEngine;
using UnityEngine.UI;
using Byn.Common;
using CYDARIA.Packet;

/// <summary>
/// Uses the ViewToast base behaviour unchanged.
/// </summary>
public class ViewToastMaintenance : ViewToast {	
}
