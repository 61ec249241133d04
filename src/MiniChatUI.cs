/*
 * An empty component that has only a blank constructor and adds no behavior.
 */
using UnityEngine;

public class MiniChatUI : MonoBehaviour
{
	public MiniChatUI()
	{
	
	}
}
