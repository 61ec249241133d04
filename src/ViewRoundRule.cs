/*
 * Fills a round's rule texts and prize panel from a TOURNAMENT_ROUND_INFO. RefreViewAll stores the
 * inputs and writes the buy-in, player count, stack and blind texts. It then counts the nonzero
 * prize_chip entries to pick one of three prize layouts, each backed by its own array of ViewPrize
 * items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewRoundRule : MonoBehaviour
{
    [Header("prize - object")]
    [SerializeField]
    private GameObject _objPrize1st;
    [SerializeField]
    private GameObject _objPrize2nd;
    [SerializeField]
    private GameObject _objPrize3rd;

    [Header("prize - fir")]
    [SerializeField]
    private ViewPrize[] _prizeFirst;
    [Header("prize - sec")]
    [SerializeField]
    private ViewPrize[] _prizeSecond;
    [Header("prize - thi")]
    [SerializeField]
    private ViewPrize[] _prizeThird;

    [Header("rules")]
    [SerializeField]
    private Text _textBuyin;
    [SerializeField]
    private Text _textPlayerCount;
    [SerializeField]
    private Text _textStartStakes;
    [SerializeField]
    private Text _textBlindsStart;


    /// <summary>
    /// Number of nonzero prize_chip entries; this count selects the prize layout.
    /// </summary>
    private int _prizeCount;
    private int _raisedTime;
    private int _playerCount;
    private int _categoryCode;

    private TaldaLor.Protocol.TOURNAMENT_ROUND_INFO _roundInfor;
    
    private readonly string TEXT_BUYIN           = "BUY-IN: ";
    private readonly string TEXT_PLAYER_COUNT    = " Players";
    private readonly string TEXT_STAKES          =  "Starting stake: ";
    private readonly string TEXT_BLINDS_1ST      =  "Blinds start on: ";
    private readonly string TEXT_BLINDS_2ND      =  "Raised every ";

    System.Text.StringBuilder _builder = new System.Text.StringBuilder();

    public void RefreViewAll(int category, int playerCount, int raisedTime, TaldaLor.Protocol.TOURNAMENT_ROUND_INFO infor)
    {
        _prizeCount         = 0;
        _roundInfor         = infor;
        _categoryCode       = category;
        _raisedTime         = raisedTime;
        _playerCount        = playerCount;
        SetRulesInformation();

        // Zeros anywhere in the array are skipped, so {500, 0, 100} counts 2 and picks the second
        // layout.
        for (int i = 0; i < _roundInfor.prize_chip.Length; i++)
        {
            if (_roundInfor.prize_chip[i] != 0)
                _prizeCount++;
        }

        // A count of 0 or above 3 leaves all three prize objects as they were.
        if (_prizeCount == 1)
            SetPrizeObject1st();
        else if (_prizeCount == 2)
            SetPrizeObject2nd();
        else if (_prizeCount == 3)
            SetPrizeObject3rd();
    }

    
    private void SetRulesInformation()
    {
        _textBuyin.text         = TEXT_BUYIN + MoneyFormatter.ToString(_roundInfor.buy_in_chip);
        _textPlayerCount.text   = _playerCount + TEXT_PLAYER_COUNT;
        _textStartStakes.text   = TEXT_STAKES + MoneyFormatter.ToString(_roundInfor.starting_stack);

        // The shared builder is cleared before each use.
        _builder.Remove(0, _builder.Length);
        // With min_blind 100, max_blind 200 and raisedTime 300 this gives "Blinds start on:
        // 100/200", a line break, then "Raised every 5min"; the integer division truncates, so 90
        // shows as 1min.
        _builder.Append(TEXT_BLINDS_1ST).Append(_roundInfor.min_blind).Append("/").Append(_roundInfor.max_blind)
                .Append("\n")
                .Append(TEXT_BLINDS_2ND).Append(_raisedTime / 60).Append("min");

        _textBlindsStart.text = _builder.ToString();
    }

    private void SetPrizeObject1st()
    {
        OnoffPrizeObject(true, false, false);

        // Loops over the layout's view array and indexes prize_chip and prize_gem with the same i,
        // so both arrays need at least as many entries as the layout has views.
        for (int i = 0; i < _prizeFirst.Length; i++)
        {
            _prizeFirst[i].RefreshViewAll(_categoryCode, MoneyFormatter.ToString(_roundInfor.prize_chip[i]), _roundInfor.prize_gem[i].ToString());
        }
    }
    private void SetPrizeObject2nd()
    {
        OnoffPrizeObject(false, true, false);

        for (int i = 0; i < _prizeSecond.Length; i++)
        {
            _prizeSecond[i].RefreshViewAll(_categoryCode, MoneyFormatter.ToString(_roundInfor.prize_chip[i]), _roundInfor.prize_gem[i].ToString());
        }
    }
    private void SetPrizeObject3rd()
    {
        OnoffPrizeObject(false, false, true);

        for (int i = 0; i < _prizeThird.Length; i++)
        {
            _prizeThird[i].RefreshViewAll(_categoryCode, MoneyFormatter.ToString(_roundInfor.prize_chip[i]), _roundInfor.prize_gem[i].ToString());
        }
    }
   
    
    /// <summary>
    /// Exactly one of the three prize panels is active after a layout is chosen.
    /// </summary>
    private void OnoffPrizeObject(bool fir, bool sec, bool thi)
    {
        _objPrize1st.SetActive(fir);
        _objPrize2nd.SetActive(sec);
        _objPrize3rd.SetActive(thi);
    }



}
