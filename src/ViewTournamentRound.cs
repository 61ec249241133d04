/*
 * Shows one round's card in a tournament list: player count, prize tiers, buy-in price and an
 * enter button, plus a free-pass layout that marks round 1 as done and offers round 2.
 * RefreshViewAll stores the round data, then runs SetRoundInfor and SetRoundInforFreePass.
 * SetRoundInfor picks a one-, two- or three-prize layout by counting nonzero chip prizes.
 * SetRoundInforFreePass may then overwrite the buy-in labels and highlight. A press reports the
 * card's sibling index plus one to the callback set by AddListener.
 */
using System;
using System.Text;

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaldaLor.Protocol;

public class ViewTournamentRound : MonoBehaviour
{
    [Header("prize")]
    [SerializeField] private GameObject _objPrize1st;
    [SerializeField] private GameObject _objPrize2nd;
    [SerializeField] private GameObject _objPrize3rd;

    [SerializeField] private TextMeshProUGUI _textPrize;
    [Header("prize 1st")]
    [SerializeField] private ViewPrize[] _prizeFirst;
    [Header("prize 2nd")]
    [SerializeField] private ViewPrize[] _prizeSecond;
    [Header("prize 3rd")]
    [SerializeField] private ViewPrize[] _prizeThird;

    [Header("buy in")]
    [SerializeField] private Text _textBuyinGem;
    [SerializeField] private Text _textBuyinChip;
    [SerializeField] private Text _textBuyinTitle;

    [Header("etc")]
    [SerializeField] private GameObject _bgNormal;
    [SerializeField] private GameObject _bgCurrent;
    [SerializeField] private GameObject _spriteThropy;

    [SerializeField] private Text _textRoundPlayerCount;
    [SerializeField] private UiButton _btnEnterTournament;

    private Action<int> _onPressedListener;
    /// <summary>
    /// Buy-in chip label positions: Vector3.up when no gem price is shown, 35 units left when the
    /// gem label sits beside it.
    /// </summary>
    private Vector3 _localAmountPosition = Vector3.up;
    private Vector3 _worldAmountPosition = new Vector3(-35, 0, 0);

    private int _categoryCode;
    private int _maxPlayerCount;
    private bool _isFreePass;

    private TOURNAMENT_ROUND_INFO _roundInfor;

    StringBuilder _builder = new StringBuilder();

    #region making UI

    private void Awake()
    {
        _btnEnterTournament.AddListener = OnPressedBtnEnterTournament;
    }

    public void AddListener(Action<int> onPressedCallback)
    {
        _onPressedListener = onPressedCallback;
    }

    public void RefreshViewAll(int category, int maxPlayer, TOURNAMENT_ROUND_INFO infor, bool isFreePass = false)
    {
        _roundInfor = infor;
        _categoryCode = category;
        _maxPlayerCount = maxPlayer;
        _isFreePass = isFreePass;

        gameObject.SetActive(true);
        _spriteThropy.SetActive(false);
        _btnEnterTournament.gameObject.SetActive(true);

        // The current-round background is the default; a free-pass round 1 switches to the normal
        // background afterwards.
        SetBgHighlight(false, true);
        SetRoundInfor();
        SetRoundInforFreePass();
    }

    private void SetBgHighlight(bool isFirstRound, bool isSecondRound)
    {
        _bgNormal.SetActive(isFirstRound);
        _bgCurrent.SetActive(isSecondRound);
    }

    private void SetRoundInfor()
    {
        SetText();
        _textBuyinTitle.text = "BUY-IN:";

        // A zero chip buy-in falls back to the USD price, so buy_in_payment 5 shows "$5 USD".
        if (_roundInfor.buy_in_chip != 0)
        {
            _textBuyinChip.text = MoneyFormatter.ToString(_roundInfor.buy_in_chip);
        }
        else
        {
            _textBuyinChip.text = "$" + _roundInfor.buy_in_payment.ToString() + " USD";
        }

        if (_roundInfor.buy_in_gem == 0)
        {
            _textBuyinGem.gameObject.SetActive(false);
            _textBuyinChip.transform.localPosition = _localAmountPosition;
        }
        else
        {
            _textBuyinChip.transform.localPosition = _worldAmountPosition;
            _textBuyinGem.text = "×" + _roundInfor.buy_in_gem.ToString();
            _textBuyinGem.gameObject.SetActive(true);
        }
    }

    private void SetRoundInforFreePass()
    {
        if (!_isFreePass)
        {
            return;
        }

        // Free pass round 1 shows the trophy, clears the title and hides the enter button. Round 2
        // turns the button text into "PLAY" with no gem price. Other rounds keep the SetRoundInfor
        // labels.
        if (_roundInfor.round == 1)
        {
            _spriteThropy.SetActive(true);
            _textBuyinTitle.text = string.Empty;
            _btnEnterTournament.gameObject.SetActive(false);
            SetBgHighlight(true, false);
        }
        else if (_roundInfor.round == 2)
        {
            _textBuyinChip.text = "PLAY";
            _textBuyinTitle.text = "Play Final Round!";
            _textBuyinChip.transform.localPosition = _localAmountPosition;
            _textBuyinGem.gameObject.SetActive(false);
            SetBgHighlight(false, true);
        }
    }
    #endregion making UI

    #region inner Methods

    private void SetText()
    {
        _textRoundPlayerCount.text = _maxPlayerCount.ToString() + " Player";

        // Layouts read the leading entries, so {300, 100, 0} counts 2 and the two-prize view fills
        // indices 0 and 1. A count of 0 or above 3 logs an error and shows no prize object.
        int count = 0;

        for (int i = 0; i < _roundInfor.prize_chip.Length; i++)
        {
            if (_roundInfor.prize_chip[i] != 0)
            {
                count++;
            }
        }

        if (count == 1)
        {
            SetPrizeFirst();
        }
        else if (count == 2)
        {
            SetPrizeSecond();
        }
        else if (count == 3)
        {
            SetPrizeThrid();
        }
        else
        {
            Debug.LogError("view tournament round Exception!!!! ");
        }
    }

    private void SetPrizeFirst()
    {
        _objPrize1st.SetActive(true);
        _prizeFirst[0].RefreshViewAll(_categoryCode, MoneyFormatter.ToString((double)_roundInfor.prize_chip[0]), _roundInfor.prize_gem[0].ToString());
    }

    private void SetPrizeSecond()
    {
        _objPrize2nd.SetActive(true);

        // The loop runs over the view array's length, so prize_chip and prize_gem need at least
        // that many entries.
        for (int i = 0; i < _prizeSecond.Length; i++)
        {
            _prizeSecond[i].RefreshViewAll(_categoryCode, MoneyFormatter.ToString((double)_roundInfor.prize_chip[i]), _roundInfor.prize_gem[i].ToString());
        }
    }

    private void SetPrizeThrid()
    {
        _objPrize3rd.SetActive(true);

        for (int i = 0; i < _prizeThird.Length; i++)
        {
            _prizeThird[i].RefreshViewAll(_categoryCode, MoneyFormatter.ToString((double)_roundInfor.prize_chip[i]), _roundInfor.prize_gem[i].ToString());
        }
    }
    #endregion inner Methods

    #region on pressed button
    private void OnPressedBtnEnterTournament()
    {
        if(_onPressedListener != null)
        {
            // The card at sibling index 0 reports 1.
            _onPressedListener(transform.GetSiblingIndex() + 1);
        }
    }
    #endregion on pressed button

    private void OnDisable()
    {
        // Hiding every prize object keeps a layout from an earlier refresh from staying visible
        // when the prize count changes.
        _objPrize1st.SetActive(false);
        _objPrize2nd.SetActive(false);
        _objPrize3rd.SetActive(false);

        gameObject.SetActive(false);
    }
}
