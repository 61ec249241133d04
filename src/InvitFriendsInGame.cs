/*
 * An in-game friend invite window. When enabled it listens for friend changes and turn changes.
 * With at least one friend it shows the friends view; with none it opens a Facebook or guest
 * notice, chosen by site code, and turns itself off. A friend change restarts the view, and the
 * window hides once the player's turn begins.
 */
using UnityEngine;
public class InvitFriendsInGame : UiWindow
{
    [SerializeField]
    ViewFriends _view                                = null;

    void OnEnable()
    {
        FriendManager._eOnFriendChangedListener     += OnFriendsUpdateListener;
        TableManager._eMyTurnListener               += TableManager__eMyTurnListener;
           
        if(DataManager.instance.mFriend.GetFriendsCount() >= 1)
        {
            _view.gameObject.SetActive(true);
        }
        else
        {
            if(DataManager.instance.mSiteCode == CYDARIA.Packet.SITE_CODE.SITE_CODE_FB)
            {
                Ui.ShowUi<UiWindow>(TypeUiPop.FRIEND_HAVE_NOT_FB, null, null);
            }
            else
            {
                UiAlert.ShowUiAlert<UiWindow>(TypeSysAlert.HAVE_NO_FRIENDS_GUEST.ToString(), null);
            }
            // Turning off here also runs OnDisable, which removes the two handlers that were just
            // added.
            this.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        FriendManager._eOnFriendChangedListener     -= OnFriendsUpdateListener;
        TableManager._eMyTurnListener               -= TableManager__eMyTurnListener;
    }

    private void TableManager__eMyTurnListener(bool isMyTurn)
    {
        if(isMyTurn)
        {
            Hide();
        }
    }

    public void OnFriendsUpdateListener()
    {
        // Deactivating and then reactivating makes Unity run the view's own OnDisable and OnEnable
        // again, so it rebuilds from the current friend data.
        _view.gameObject.SetActive(false);
        _view.gameObject.SetActive(true);
    }
}
