/*
 * A window whose button sends a Facebook app invite with no completion callback. It hides itself
 * when the player's turn begins, and the turn handler is attached only while the window is
 * enabled.
 */
using UnityEngine;

public class ViewHaveNotFriend : UiWindow
{
	[SerializeField]
	private UiButton 	_btnInvite 		= null;

	void Awake()
	{
		_btnInvite.AddListener 			= OnPressedBtnInviteFriend;
	}

	void OnEnable()
    {
        TableManager._eMyTurnListener 	+= TableManager__eMyTurnListener;
    }

	void OnDisable()
    {
        TableManager._eMyTurnListener 	-= TableManager__eMyTurnListener;
    }

	private void TableManager__eMyTurnListener(bool isMyTurn)
    {
        if(isMyTurn)
        {
            Hide();
        }
    }

	public void OnPressedBtnInviteFriend()
    {       
		Singleton<FacebookManager>.Instance.RequestAppInviteToFriens(null);
	}

	private void OnCompletRequestToFriends(int totalCount)
	{
        Debug.Log("total count : " + totalCount);
	}
}
