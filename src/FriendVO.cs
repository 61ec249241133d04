using CYDARIA.Packet;

/// <summary>
/// One row of the friend lists: a friend or a request, or a section title when TitleCode is not
/// NONE.
/// </summary>
public class FriendVO : ProfileVO
{
    public FRIEND_INFO UserInfo { get; set; }
    public TypeTitleCode TitleCode { get; private set; }

    public FriendVO(TypeTitleCode titleCode)
    {
        TitleCode = titleCode;
        UserInfo = new FRIEND_INFO();
    }

    public FriendVO(FRIEND_INFO info)
    {
        TitleCode = TypeTitleCode.NONE;
        UserInfo = info;
    }

    public void SetChipSent()
    {
        UserInfo.is_chip_sent = 1;
    }

    /// <summary>
    /// At a cash table an online friend elsewhere can be invited; in the lobby a seated friend can
    /// be joined, and otherwise sent chips once.
    /// </summary>
    public TypeUserAction GetActionType()
    {
        USER_BRIEF_INFO user = UserInfo.user_info;
        if (GameData.CurrentScene == TypeScene.Game || GameData.CurrentScene == TypeScene.Tournament)
        {
            bool canInvite = GameData.CurrentScene == TypeScene.Game && user.online_server_code == 1
                && user.joined_table_uid != DataManager.instance.mMyTableInfo.table_uid;
            return canInvite ? TypeUserAction.INVITE : TypeUserAction.INVITE_NOT;
        }
        if (user.joined_table_uid != 0)
            return TypeUserAction.SIT;

        return UserInfo.is_chip_sent == 1 ? TypeUserAction.CHIP_SENTED : TypeUserAction.CHIP_SEND;
    }
}
