using System;
using UnityEngine;

/// <summary>
/// Manage the results of permission requests.
/// </summary>
internal interface IPermissionResultListener
{
	/// <summary>
	/// Occurs when result.
	/// </summary>
	event EventHandler<ResultEventArgs> OnResult;
}
