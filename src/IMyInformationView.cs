/*
 * View contract whose single method, RefreshViewAll, redraws everything it shows.
 */
using UnityEngine;

public interface IMyInformationView
{
	void RefreshViewAll();
}
