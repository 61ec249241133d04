/*
 * Fills the player's own ranking panel with a rank number, a trophy sprite and a name-and-wins
 * line built from the data in GetRankInforMine. When today's ranking has not started and no prize
 * is pending, the rank and points are zeroed first so the panel shows an unranked state. The
 * trophy sprite is reloaded from Resources only when the rank differs from the last one drawn.
 */
using CYDARIA.Packet;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class ViewRankMyInfor : MonoBehaviour {
    [SerializeField] private Text      _textRank       = null;
    [SerializeField] private Text      _textUserInfor  = null;
    [SerializeField] private Image     _imageTrophy    = null;

    private Sprite                     _lastSprite     = null;

    /// <summary>
    /// References the object returned by GetRankInforMine, so the zeroing in RefreshViewAll writes
    /// into that object.
    /// </summary>
    private DAILY_RANKING_USER_INFO    _myInfor        = null;
    private StringBuilder              _builderUserInfor  = new StringBuilder();

    /// <summary>
    /// Starts at -1 so the first call always loads a sprite.
    /// </summary>
    private int       _lastRank = -1;

    private string[]  _pathThropy = {   "Bold Icon/ic_trophy_gold", 
                                        "Bold Icon/ic_trophy_silver", 
                                        "Bold Icon/ic_trophy_copper",
                                        "Bold Icon/ic_trophy_empty"};
    
    /// <summary>
    /// 갱신.
    /// </summary>
    public void RefreshViewAll(bool isToday, bool isRunning)
    {
        _myInfor = DataManager.instance.mRankDaily.GetRankInforMine;

        // Before today's ranking starts, the panel shows as unranked even if data from the
        // previous ranking remains.
        if(isToday && !isRunning && !DataManager.instance.mRankDaily.HasThrPrize())
        {
            _myInfor.point = 0;
            _myInfor.ranking = 0;
        }

        SetThropy();
        SetUserInformation();
    }

    #region 내부함수
    /// <summary>
    /// 트로피 갱신.
    /// </summary>
    private void SetThropy()
    {
        Sprite sprite = null;

        // Ranks 1, 2 and 3 map to path indexes 0, 1 and 2. Any other rank, including 0 for
        // unranked, uses index 3.
        if (_lastRank != _myInfor.ranking)
        {

            if (_myInfor.ranking == 1)
            {
                sprite = Resources.Load<Sprite>(_pathThropy[0]);
            }
            else if (_myInfor.ranking == 2)
            {
                sprite = Resources.Load<Sprite>(_pathThropy[1]);
            }
            else if (_myInfor.ranking == 3)
            {
                sprite = Resources.Load<Sprite>(_pathThropy[2]);
            }
            else
            {
                sprite = Resources.Load<Sprite>(_pathThropy[3]);
            }

        }
        else
        {
            sprite = _lastSprite;
        }

        _lastSprite = sprite;
        _lastRank = _myInfor.ranking;
        _imageTrophy.sprite = sprite;
    }

    /// <summary>
    /// 게임정보 갱신.
    /// </summary>
    private void SetUserInformation()
    {

        // The builder is reused across calls, so it is emptied first.
        _builderUserInfor.Remove(0, _builderUserInfor.Length);
        _builderUserInfor.Append("<color=white>").Append(_myInfor.user_info.name).Append("</color>");

        // Rank 0 is shown as "...".
        _textRank.text = _myInfor.ranking == 0 ? "..." : _myInfor.ranking.ToString();

        // Zero points marks the player as unranked, and both texts are dimmed to 50% alpha.
        // Otherwise the wins count is appended in green rich text.
        if (_myInfor.point == 0)
        {
            _builderUserInfor.Append("    Unlanked");
            _textUserInfor.color = new Color(1, 1, 1, 0.5f);
            _textRank.color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            _builderUserInfor.Append("<color=#3dbb00>\tWins ").Append(_myInfor.point).Append("</color>");
            _textUserInfor.color = Color.white;
            _textRank.color = Color.white;
        }

        _textUserInfor.text = _builderUserInfor.ToString();
    }
    #endregion
}
