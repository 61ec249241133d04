/*
 * Decides which ranking sub-views to show for the loaded data and records each one it turns on in
 * _activeLIst, so DisableObject can switch them all off before a reload or when disabled. A
 * pending prize shows the finish view, a past day shows the ranking list, and today shows the
 * list, the wait view or nothing depending on whether the ranking is running and has entries. The
 * player's own panel and the top-users panel are always added. The prize button on the finish view
 * sends the claim request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewRank : MonoBehaviour
{
    [Header("class refreence")]
    [SerializeField] private ViewRanking      _viewRanking     = null;
    [SerializeField] private ViewRankWait     _viewRankWait    = null;
    [SerializeField] private ViewRankFinish   _viewRankFinish  = null;
    [SerializeField] private ViewRankTop3     _viewRankTopUsers= null;
    [SerializeField] private ViewRankMyInfor  _viewRankMyinfor = null;

    [Header("etc")]
    [SerializeField] private List<Sprite>     _resourcesThropy = new List<Sprite>();

    /// <summary>
    /// Every object activated by RefreshViewAll is recorded here. It must be cleared through
    /// DisableObject before the next refresh, or entries would pile up.
    /// </summary>
    List<GameObject> _activeLIst = new List<GameObject>();

    // ########################################################################
    // 초기화.
    // ########################################################################

    private void Awake()
    {
        _viewRankFinish.AddPrizeBtnListener(OnPressedBtnPrize);
    }

    private void OnDisable()
    {
        DisableObject();
    }

    // ########################################################################
    // 랭킹 정보 갱신.
    // ########################################################################

    /// <summary>
    /// 랭킹 모든 항목 갱신.
    /// </summary>
    /// <param name="isRankRunning">진행중인 랭크 여부.</param>
    /// <param name="isToday">끌어온 데이터와 오늘 날짜가 일자가 같은지.</param>
    public void RefreshViewAll(bool isRankRunning, bool isToday)
    {
        bool isRankLoad = true;


        if (DataManager.instance.mRankDaily.HasThrPrize())
        {
            // A pending prize takes priority over the day shown, and the finish view receives the
            // player's prize ranking.
            _viewRankFinish.RefreViewAll(DataManager.instance.mRankDaily.GetPrize._prize_ranking);
            _activeLIst.Add(_viewRankFinish.gameObject);
        }
        else if(isToday == false)
        {
            _viewRanking.RefreshViewAll();
            _activeLIst.Add(_viewRanking.gameObject);

        }
        else if(isRankRunning == false)
        {
            isRankLoad = false;
        }

        _activeLIst.Add(_viewRankMyinfor.gameObject);
        _activeLIst.Add(_viewRankTopUsers.gameObject);

        foreach (GameObject obj in _activeLIst)
        {
            obj.SetActive(true);
        }

        // Both panels get the same flags, so they can zero out or switch to today's data.
        _viewRankMyinfor .RefreshViewAll(isToday, isRankRunning);
        _viewRankTopUsers.RefreshViewWithTopUser(isToday, isRankRunning);

        if (isToday == true)
        {
            // Today's panels are chosen afterwards and only registered in the list. The ranking
            // list activates itself in its own RefreshViewAll.
            SetToRankToday(isRankRunning);
        }
    }

    /// <summary>
    /// 금일 랭킹일때.
    /// </summary>
    /// <param name="isRankRunning">랭크 센딩 여부.</param>
    private void SetToRankToday(bool isRankRunning)
    {
        int rankTableCount = DataManager.instance.mRankDaily.GetRankInforOther.ranking_table.Count;
        int myRank         = DataManager.instance.mRankDaily.GetRankInforMine.ranking;

        // Between rankings with no prize pending, the wait view is shown.
        if (isRankRunning == false && DataManager.instance.mRankDaily.HasThrPrize() == false)
        {
            _viewRankWait.RefreshViewAll();
            _activeLIst.Add(_viewRankWait.gameObject);
        }
        else if(isRankRunning == true)
        {
            if (DataManager.instance.mRankDaily.HasThrPrize() == true)
                return;

            // A running ranking that has no entries yet also shows the wait view instead of an
            // empty list.
            if (rankTableCount == 0)
            {
                _viewRankWait.RefreshViewAll();
                _activeLIst.Add(_viewRankWait.gameObject);
            }
            else
            {
                _viewRanking.RefreshViewAll();
                _activeLIst.Add(_viewRanking.gameObject);
            }
        }
    }

    public Sprite GetSpriteThropy(int index)
    {
        // RankTemplet passes indexes 0 to 3, so this list needs at least four sprites.
        return _resourcesThropy[index];
    }

    /// <summary>
    /// 켜진 오브젝트 종료.
    /// </summary>
    public void DisableObject()
    {
        foreach(GameObject objectInstance in _activeLIst)
        {
            objectInstance.SetActive(false);
        }
        _activeLIst.Clear();
    }

    /// <summary>
    /// 서버로 보상 수령 요청.
    /// </summary>
    private void OnPressedBtnPrize()
    {

        UiLobby.aUpdateTextChipOrGemPreventOnce(true, false);
        ServerManager.instance.CLAIM_DAILY_RANKING_PRIZE_REQ();
    }
}
