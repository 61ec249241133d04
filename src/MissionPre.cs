/*
 * A mission popup. On enable it starts a one-second load indicator over the data root, subscribes
 * to mission-change and server-response events, and requests the mission list. The list response
 * refreshes the view and completes the indicator; if the indicator runs out first, the popup
 * hides. Closing plays chip and gem animations for any claimed amounts, resets the claim totals
 * and hides.
 */
using CYDARIA.Packet;
using UnityEngine;
public class MissionPre : UiWindow, IReceive
{
    LoadIndicator      _loader                  = null;

    [SerializeField]
    private ViewMission _view                   = null;
    [SerializeField]
    private UiButton    _btnClose               = null;

    private bool isFIrstLoad                    = true;
    void Awake()
    {
        _loader                                 = new LoadIndicator();
        _btnClose.AddListener                   = OnPressedBtnClose;
    }

    void OnEnable()
    {
        _loader.SetWaitTime(1f);
        _loader.LoadStart(() => OnLoadFaild(), gameObject.transform.Find("bg_popup/dataRoot").gameObject);
        MissionManager._eOnChangeNotify               += RefreshViewAll;
        // Both handlers are added before the request is sent, so the response is caught by
        // OnReceive.
        ServerManager.instance._eReceiveResData       += OnReceive;

        ServerManager.instance.GET_USER_MISSION_LIST_REQ();
    }

    void OnDisable()
    {
        MissionManager._eOnChangeNotify               -= RefreshViewAll;
        ServerManager.instance._eReceiveResData       -= OnReceive;
    }

    private void OnLoadFaild()
    {
        Hide();
    }

    public void OnReceive(TypeProtocol receiveType)
    {
        if (receiveType.Equals(TypeProtocol.MISSION_LIST_REQ))
        {
            RefreshViewAll();
            _loader.LoadCompleted();
        }
    }

    private void ReceiveCaller()
    {
        OnReceive(TypeProtocol.MISSION_LIST_REQ);
    }

    private void RefreshViewAll()
    {                
        // ReceiveCaller is given to the rows as their timer-finished callback. A row timer that
        // expires therefore re-enters OnReceive as if a list response had arrived, which redraws
        // every row.
        _view.RefreshViewAll(ReceiveCaller);
        SceneLoader.Instance.SetIndicator(false);
    }

    private void OnPressedBtnClose()
    {        
        ulong chip      = DataManager.instance.mMission.ClaimChips;
        ulong gem       = DataManager.instance.mMission.ClaimGems;

        // The flying chip animation plays once if either reward is non-zero.
        if (chip != 0 || gem != 0)
        {
            new AniChipSend(Ui.GetChipAnimationTarget().position,
                    Singleton<ChipManager>.Instance.GetCurrentChip().gameObject, Ui.GetChipAnimationWaitTarget()).StartAnimation();
        }

        if (chip != 0)
        {                
            // The animation gets the current chip total and the total before the claim. For
            // example, with 1500 chips now and 500 claimed, it gets 1500 and 1000.
            Singleton<ChipManager>.Instance.StartIncreaseChipAnimation(
            DataManager.instance.mMyInfo.Chip,
            DataManager.instance.mMyInfo.Chip - chip, true, null
            );
        }
        
        if (gem != 0)
        {
            Singleton<ChipManager>.Instance.StartIncreaseChipAnimation(
            DataManager.instance.mMyInfo.Gem,
            DataManager.instance.mMyInfo.Gem - gem, false, null
            );
        }

        // The totals are reset after the animations start, so a later close does not replay the
        // same rewards.
        DataManager.instance.mMission.ClaimRewardReset();
        Hide();
    }
}
