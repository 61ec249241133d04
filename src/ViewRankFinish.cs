using System;
using UnityEngine;
using UnityEngine.UI;

public class ViewRankFinish : MonoBehaviour
{
    [SerializeField] private Text            _textRank        = null;
    [SerializeField] private Text            _textPrize       = null;
    [SerializeField] private UiButton        _btnPrize        = null;

    private Action _onPressedListener;
    private string[] _rankName  = { "1st", "2nd", "3th" };
    private string[] _rankPrize = { "$100K", "$50K", "$20K" };

    /// <summary>
    /// 초기화.
    /// </summary>
    private void Awake()
    {
        _btnPrize.AddListener = OnPressedBtnPrize;
    }

    /// <summary>
    /// 버튼 눌렀을 때, 서버통신 대신 보낼 콜백함수 추가.
    /// </summary>
    /// <param name="onPrizeListener"></param>
    public void AddPrizeBtnListener(Action onPrizeListener)
    {
        // Only one listener is kept, and a later call replaces it.
        _onPressedListener = onPrizeListener;
    }

    /// <summary>
    /// 이전날 진행한 랭킹의 보상 확인 뷰.
    /// </summary>
    /// <param name="rank">내 랭크.</param>
    public void RefreViewAll(int rank)
    {
        // Rank 0 is shown as first place. The arrays hold three entries, so only ranks 0 to 3 are
        // valid.
        rank = rank == 0 ? 1 : rank;
        _textRank .text = _rankName[rank - 1]  + " Rank";
        _textPrize.text = _rankPrize[rank - 1];
    }

    /// <summary>
    /// 서버로 랭킹 보상 요청.
    /// </summary>
    private void OnPressedBtnPrize()
    {
        if(_onPressedListener != null)
        {
            _onPressedListener();
        }
    }
}
