using System;
using UnityEngine;

/// <summary>
/// Manage the results of permission checks.
/// </summary>
internal interface IPermissionCheckListener
{
	event EventHandler<CheckEventArgs> OnExplain;
	event EventHandler<CheckEventArgs> OnNonExplain;
	event EventHandler<CheckEventArgs> OnAlready;
	/// <summary>
	/// Failures carry ErrorEventArgs; the other three outcomes share CheckEventArgs.
	/// </summary>
	event EventHandler<ErrorEventArgs> OnFailed;
}
