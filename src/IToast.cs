using System;
using UnityEngine;

/// <summary>
/// Implementers need a settable transform and IsUsed flag; the completion callback defaults to
/// null.
/// </summary>
public interface IToast
{
	Transform transform
	{
		get; set;
	}
	bool IsUsed
	{
		get; set;
	}

	/// <summary>
	/// 토스트를 보여준다.
	/// </summary>
	/// <param name="toast">담을 내용</param>
	/// <param name="onCompletListener">표시 후 실행 패킷이 있으면 받는다.</param>
	void ShowToast(TypeUiToast toast, Action onCompletListener = null);
}
