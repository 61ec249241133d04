/*
 * Shows the highlighted ranking button while a ranking prize is waiting to be claimed and the
 * normal button otherwise, refreshing this on enable and after each claim response. Both buttons
 * open the daily ranking popup. Server responses are subscribed to only while this component is
 * enabled.
 */
using UnityEngine;

public class UiOpenerRank : MonoBehaviour, IReceive
{
    [SerializeField] private UiButton _btnRankNormal    = null;
    [SerializeField] private UiButton _btnRankHighLight = null;

    // ########################################################################
    // 초기화.
    // ########################################################################

    private void Awake()
    {
        _btnRankNormal.AddListener    = OnPressedBtnRank;
        _btnRankHighLight.AddListener = OnPressedBtnRank;
    }

    // ########################################################################
    // 활성화.
    // ########################################################################

    private void OnEnable()
    {
        ServerManager.instance._eReceiveResData += OnReceive;
        // The buttons are refreshed on every enable because a prize may have appeared while this
        // component was inactive.
        RefreshViewAll();
    }

    // ########################################################################
    // 비활성화.
    // ########################################################################

    private void OnDisable()
    {
        ServerManager.instance._eReceiveResData -= OnReceive;
    }

    // ########################################################################
    // 통신.
    // ########################################################################

    public void OnReceive(TypeProtocol receiveType)
    {
        // After a claim, HasThrPrize is checked again so the highlight can switch back to the
        // normal button.
        if (receiveType.Equals(TypeProtocol.DAILY_RANK_CLAIM_RES))
        {
            RefreshViewAll();
        }
    }

    // ########################################################################
    // 전체 갱신.
    // ########################################################################

    private void RefreshViewAll()
    {
        // Exactly one of the two buttons is active at a time.
        if(DataManager.instance.mRankDaily.HasThrPrize())
        {
            SetButtons(false, true);
        }
        else
        {
            SetButtons(true, false);
        }
    }

    /// <summary>
    /// 랭킹 버튼 상태 갱신.
    /// </summary>
    /// <param name="isActiveBtnNormal">일반버튼 활성화 여부.</param>
    /// <param name="isActiveBtnHighlight">하이라이트 버튼 활성화 여부.</param>
    private void SetButtons(bool isActiveBtnNormal, bool isActiveBtnHighlight)
    {
        _btnRankNormal   .gameObject.SetActive(isActiveBtnNormal);
        _btnRankHighLight.gameObject.SetActive(isActiveBtnHighlight);
    }

    // ########################################################################
    // Observer.
    // ########################################################################

    /// <summary>
    /// 랭킹보드 열기.
    /// </summary>
    private void OnPressedBtnRank()
    {
        Ui.ShowUi<UiWindow>(TypeUiPop.DAILY_RANKING, null, null);
    }
}
