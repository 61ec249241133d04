/*
 * Sends a username-change request to the server and passes the server's answer to one pending
 * callback. The view calls OnPressedBtnDone with the new name and a callback. OnReceive is
 * subscribed only while the window is enabled, and it answers true on the complete response and
 * false on the bad-word response.
 */
using System;

public class SetUsernamePre : UiWindow, IReceive
{
	private IViewSetUsername _view;
    private const int LENGTH_MIN = 2;
    private const int LENGTH_MAX = 13;
    private Action<bool> _onCompleteListener;

	private void Awake()
	{
        _view = GetComponent(typeof(IViewSetUsername)) as IViewSetUsername;
    }

    private void OnEnable()
    {
        ServerManager.instance._eReceiveResData += OnReceive;
    }    
    private void OnDisable()
    {
        ServerManager.instance._eReceiveResData -= OnReceive;
    }

	public void OnReceive(TypeProtocol receiveType)
	{
        if (receiveType.Equals(TypeProtocol.CHANGE_USER_NAME_RES_COMPLETE))
        {
            // The field is cleared before the call, so the callback runs at most once and a later
            // response finds nothing pending.
            var listener = _onCompleteListener;
            _onCompleteListener = null;
            listener?.Invoke(true);
        }
        else if (receiveType.Equals(TypeProtocol.CHANGE_USER_NAME_RES_BAD_WORLD))
        {
            var listener = _onCompleteListener;
            _onCompleteListener = null;
            listener?.Invoke(false);
        }
    }

    public void OnPressedBtnDone(string newName, Action<bool> onCompleteListener)
	{
        // A second press before a reply replaces the earlier callback, so only the latest caller
        // hears the result.
        _onCompleteListener = onCompleteListener;
        ServerManager.instance.CHANGE_USERNAME_REQ(newName);
    }


}
