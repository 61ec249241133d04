using UnityEngine;

/// <summary>
/// 프로토콜 타입을 받는다
/// </summary>
public interface IReceive
{
	/// <summary>
	/// Only the protocol type is passed, with no payload argument.
	/// </summary>
	void OnReceive(TypeProtocol receiveType);
}
