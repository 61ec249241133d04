/*
 * Username view contract: sets the shown name, and an error text with its colour.
 */
using UnityEngine;

public interface IViewSetUsername
{
	void RefreshUserName(string msg);
	void RefreshTextError(string msg, Color newColor);
}
