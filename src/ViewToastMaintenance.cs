/*
 * Maintenance toast with all behaviour inherited unchanged from ViewToast.
 */
using UnityEngine;
using UnityEngine.UI;
using CYDARIA.Packet;

public class ViewToastMaintenance : ViewToast {	
}
