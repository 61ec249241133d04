/*
 * Shows the end-of-tournament result panel: the rank with its ordinal suffix, a trophy, the prize
 * for that rank, progress toward the next chip, and a next button whose label and action depend on
 * whether a second round follows. RefreshVIewAll is the entry point. It loads the tournament info
 * and the player's stats, either from the stored result or from the selected tournament, then runs
 * SetThropy, SetTitleWithRank and SetBtnWithText in that order. The button type chosen while
 * filling labels is kept in _currentBtnType, and later decides what OnPressedBtnNext charges and
 * which round OpenNewTournamet enters. OnEnable dims the next button during server maintenance,
 * and OnDisable hides the prize views before the next refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using CYDARIA.Packet;

public class ViewTournamentResult : MonoBehaviour
{
    #region serialize field
    [Header("prize")]
    [SerializeField] private Text _textGem;
    [SerializeField] private Text _textChip;

    [Header("sprite thropy")]
    [SerializeField] private GameObject _thropyFirstRank;
    [SerializeField] private GameObject _thropyOtherRank;

    [Header("title")]
    [SerializeField] private Text _textTitleWon;
    [SerializeField] private Text _textTitleOther;
    [SerializeField] private Text _textTitleGetChip;

    [Header("etc")]
    [SerializeField] private UiButton _btnNext;
    [SerializeField] private UiButton _btnClose;
    [SerializeField] private RawImage _spriteRing;
    [SerializeField] private RawImage _spriteRingSmall;
    [SerializeField] private Text _textRank;
    [SerializeField] private Text _textBuyinGem;
    [SerializeField] private Text _textBuyinChip;
    [SerializeField] private Text _textNextToolTip;

    [Header("Result prize")]
    [SerializeField] private ViewTournamentResultPrize _prizeWinner;
    [SerializeField] private ViewTournamentResultPrize _prizeLooseRound1;
    [SerializeField] private ViewTournamentResultPrize _prizeSecondRound2;
    [SerializeField] private ViewTournamentResultPrize _prizeLooseOther;
    #endregion serialize field

    #region private field
    /// <summary>
    /// Set in Awake: the buy-in chip label's starting position, and a spot 40 units to its left
    /// used when a gem price sits beside the chip price.
    /// </summary>
    private Vector3 _btnTextLocalPosition = Vector3.zero;
    private Vector3 _btnTextWorldPosition = Vector3.zero;
    /// <summary>
    /// Chip prize label positions used by SetTextPrize: centred when no gem prize is shown, shifted
    /// 70 units left when the gem label is shown next to it.
    /// </summary>
    private Vector3 _chipPositionOrigin = new Vector3(0, 120, 0);
    private Vector3 _chipPositionAmount = new Vector3(-70, 120, 0);

    /// <summary>
    /// {0} is the rank number drawn at size 64 and {1} its suffix; rank 2 gives
    /// "&lt;size=64&gt;2&lt;/size&gt;nd".
    /// </summary>
    private string TEXT_TITLE_RANK = "<size=64>{0}</size>{1}";
    private readonly string TEXT_BTN_FIANL_ROUND = "Play Final Round";
    private readonly string TEXT_TOURNAMENT_NEW = "Start New Tournament";
    private readonly string TEXT_TOURNAMENT_CONTINUE = "Continue Tournament";
    private string TEXT_TITLE_WIN_NEXT_CHIP = "{0} wins for the next chip";
    #endregion private field

    #region test
    /// <summary>
    /// When isTest is true, RefreshVIewAll replaces num_ring with tchipCount, isChipWon with
    /// tisChipWon and curRound with tcurRound. tcurRank always holds the parsed rank and is read
    /// later as the player's rank.
    /// </summary>
    public int tchipCount = 1;
    public int tcurRank = 1;
    public int tcurRound = 1;

    public bool tisChipWon = false;
    /// <summary>
    /// One-based round just played; prize and buy-in arrays are indexed with curRound - 1 for that
    /// round.
    /// </summary>
    public int curRound = 1;

    public bool isChipWon = false;
    public bool isTest = true;

    private int sIndex = 0;
    private int sRound = 0;
    #endregion test

    private TOURNAMENT_INFO _tournamentInfor = null;
    private TOURNAMENT_STATS _tournamentStats = null;
    /// <summary>
    /// Chosen by SetBtnWithText and SetBtnTextBuyIn, or by the in-app purchase callback;
    /// OnPressedBtnNext and OpenNewTournamet branch on it.
    /// </summary>
    private TypeTmNext _currentBtnType;

    [SerializeField] private CanvasGroup _groupBtnNext;
    [SerializeField] private CanvasGroup _groupToopTip;

    private void Awake()
    {
        // The chip label position is read here, before any SetBtnTextBuyIn call moves it, so it
        // stays the base for both buy-in layouts.
        _btnNext.AddListener = OnPressedBtnNext;
        _btnClose.AddListener = OnPressedBtnClose;

        _btnTextLocalPosition = _textBuyinChip.transform.localPosition;
        _btnTextWorldPosition = _btnTextLocalPosition + Vector3.left * 40f;
    }

    private void OnEnable()
    {      
        // Re-checked each time the panel is shown, so a panel reopened after maintenance becomes
        // usable again.
        SetDisable();
    }

    private void SetDisable()
    {
        // While the maintenance check (called with 40) returns true, both groups drop to half
        // alpha and the next button stops taking clicks and raycasts.
        if (DataManager.instance.mServerMaintenance.CheckUnderTheServerMainterance(40f))
        {
            _groupToopTip.alpha = 0.5f;
            _groupBtnNext.alpha = 0.5f;
            _groupBtnNext.interactable = false;
            _groupBtnNext.blocksRaycasts = false;
        }
        else
        {
            _groupToopTip.alpha = 1f;
            _groupBtnNext.alpha = 1f;
            _groupBtnNext.interactable = true;
            _groupBtnNext.blocksRaycasts = true;
        }
    }

    public void RefreshVIewAll(string strRank)
    {
        // strRank must parse as an integer; int.Parse throws before any view changes otherwise.
        tcurRank = int.Parse(strRank);

        // With no stored result, the data comes from the selected tournament and the player's
        // matching status entry. If no entry matches tm_code, _tournamentStats stays null.
        if (DataManager.instance.mTMResult == null)
        {
            curRound = GameData.CurrentSelectedTmRound;
            // CurrentSelectedTournament indexes mTournamentsList, so it must be in range.
            _tournamentInfor = DataManager.instance.mTournamentsList[GameData.CurrentSelectedTournament];
            _tournamentStats = null;
            for (int i = 0; i < DataManager.instance.mTournamentStatusInforMine.Count; i++)
            {
                if (_tournamentInfor.tm_code == DataManager.instance.mTournamentStatusInforMine[i].tm_code)
                {
                    _tournamentStats = DataManager.instance.mTournamentStatusInforMine[i];
                    break;
                }
            }
        }
        else
        {
            curRound = DataManager.instance.mTMResult.tm_round;
            _tournamentInfor = DataManager.instance.mTMResult.tm_info;
            _tournamentStats = DataManager.instance.mTMResult.tm_stats;
        }

        // True only when this win was the last one needed: num_win_for_ring 1 gives 1 - 1 == 0, so
        // true; 3 gives false; null stats give false.
        isChipWon = (_tournamentStats != null && _tournamentStats.num_win_for_ring - 1 == 0);

        if (isTest)
        {
            if (_tournamentStats != null)
            {
                _tournamentStats.num_ring = tchipCount;
            }
            // _tournamentInfor.round takes the loaded round before curRound is replaced by
            // tcurRound.
            _tournamentInfor.round = curRound;
            isChipWon = tisChipWon;
            curRound = tcurRound;
        }

        // SetToolTip runs before SetBtnWithText and passes it the continue flag; the title step
        // also sets the next-chip label.
        SetThropy(tcurRank);
        SetTitleWithRank(tcurRank);
        SetBtnWithText(SetToolTip());
    }


    #region thropy, textTitle, text Detail

    private void SetThropy(int rank)
    {
        if(rank == 1)
        {
            _thropyFirstRank.SetActive(true);
            _thropyOtherRank.SetActive(false);
        }
        else
        {
            _thropyFirstRank.SetActive(false);
            _thropyOtherRank.SetActive(true);
        }
    }

    private void SetTitleWithRank(int rank)
    {
        // Ranks 1, 2 and 3 get their own suffix; every other rank gets "th".
        _textRank.text = string.Format(TEXT_TITLE_RANK, rank, (rank == 1) ? "st" : ((rank == 2) ? "nd" : ((rank == 3) ? "rd" : "th")));

        // Rank 1 takes prize index 0 of the round just played. A rank of 0 or below matches no
        // branch and only gets the "th" title, e.g. "0th".
        if (rank == 1 && isChipWon)
        {
			_prizeWinner.SetResult(_tournamentInfor.title + " winner!", MoneyFormatter.ToString((double)_tournamentInfor.rounds[curRound - 1].prize_chip[0]),
				_tournamentInfor.rounds[curRound - 1].prize_gem[0].ToString());

            // In a two-round tournament after round 1, passing true builds the next-chip text and
            // small icon, but SetTextWinsforNextChip still hides the label. Any other case passes
            // false, which shows the large chip sprite instead.
            if (_tournamentInfor.round == 2 && curRound == 1)
            {
                SetTextWinsforNextChip(true);
            }
            else
            {
                SetTextWinsforNextChip(false);
            }
        }
        else if (rank == 1 && !isChipWon)
        {
            _prizeWinner.SetResult("You win!", MoneyFormatter.ToString((double)_tournamentInfor.rounds[curRound - 1].prize_chip[0]),
				_tournamentInfor.rounds[curRound - 1].prize_gem[0].ToString());

            SetTextWinsforNextChip(true);
        }
        else if (rank >= 2)
        {
            SetTextWinsforNextChip(true);

            // A one-round tournament shows the empty round-1 loss view for every rank of 2 or
            // more.
            if (_tournamentInfor.round == 1)
            {
                _prizeLooseRound1.SetResult(null, null, null);
            }
            else
            {
                CheckPrize(rank);
            }
        }
    }


    private void CheckPrize(int rank)
    {
        // This bound compares the rank with the length of the prize array of the round just played.
        bool isExistPrize = (rank <= _tournamentInfor.rounds[curRound - 1].prize_chip.Length);

        // With prize_chip {500, 200, 0}: rank 2 shows 200; rank 3 finds 0 and gets the loss view;
        // rank 4 fails the length test, so && skips the out-of-range index. prize_gem must be at
        // least as long as the entries read.
        if (isExistPrize)
        {
            isExistPrize = (_tournamentInfor.rounds[curRound - 1].prize_chip[rank - 1] != 0);
        }

        if (isExistPrize)
        {
			_prizeSecondRound2.SetResult(null, MoneyFormatter.ToString((double)_tournamentInfor.rounds[curRound - 1].prize_chip[rank - 1]), 
				_tournamentInfor.rounds[curRound - 1].prize_gem[rank - 1].ToString());

        }
        else
        {
            _prizeLooseOther.SetResult(null, null, null);
        }
    }

    #endregion thropy, textTitle, text Detail

    #region Chip & buy in
    /// <summary>
    /// These views are re-shown only by the setters that fill them, so each refresh starts from
    /// hidden labels and prize panels.
    /// </summary>
    private void OnDisable()
    {
        _textChip.gameObject.SetActive(false);
        _spriteRing.gameObject.SetActive(false);

        _textBuyinGem.gameObject.SetActive(false);

        _textTitleWon.gameObject.SetActive(false);
        _textTitleOther.gameObject.SetActive(false);

        _prizeWinner.gameObject.SetActive(false);
        _prizeLooseOther.gameObject.SetActive(false);
        _prizeLooseRound1.gameObject.SetActive(false);
        _prizeSecondRound2.gameObject.SetActive(false);
    }

    private void SetSpriteRingOrChip(string chipName)
    {
        // A tournament-specific winner texture keyed by tm_code is preferred. Otherwise the named
        // texture is loaded from Resources under "Bold Icon", and Resources.Load gives null if it
        // is absent.
        Texture2D tournamentChip = DataManager.instance.mTournamentVo.GetTmTexture(_tournamentInfor.tm_code.ToString(), TypeTmTexture.CHIP_WINNER);
        if (tournamentChip != null)
        {
            _spriteRing.texture = tournamentChip;
        }
        else
        {
            _spriteRing.texture = Resources.Load<Texture>("Bold Icon\\" + chipName);
        }

        _spriteRing.gameObject.SetActive(true);
    }

    private void SetTextPrize()
    {
        // curRound - 1 serves as both the round index and the position index, so curRound 2 reads
        // rounds[1].prize_chip[1].
        _textChip.text = MoneyFormatter.ToString((double)_tournamentInfor.rounds[curRound-1].prize_chip[curRound - 1]);
        _textChip.gameObject.SetActive(true);

        int category = _tournamentInfor.category_code;

        // Category 1 shows the chip prize alone at the centred position; any other category shifts
        // it left and fills the gem label from the same indices.
        switch (category)
        {
            case 1:
                _textChip.transform.localPosition = _chipPositionOrigin;
                _textGem.gameObject.SetActive(false);
                break;
            default:
                _textChip.transform.localPosition = _chipPositionAmount;
                _textGem.gameObject.SetActive(true);
				_textGem.text = MoneyFormatter.ToString((double)_tournamentInfor.rounds[curRound - 1].prize_gem[curRound - 1]);
                break;
        }        
    }

    private void SetTextWinsforNextChip(bool isShowing)
    {
		// With no stats, the label and icons keep whatever state they already had.
		if (_tournamentStats == null)
		{
			return;
		}
        //If already have 99 chip
        if (_tournamentStats.num_ring >= 99)
        {
            SetSpriteRingOrChip("im_shopitem_04");  //Get item is botd chip because maximum chip is 99
        }        

        else if (tcurRank == 1 && (!isShowing))
        {
            SetSpriteRingOrChip(_tournamentInfor.tm_chip_image);
        }

        else if (isShowing)
        {
            int numWin = 0;
            if (GameData.CurrentScene == TypeScene.Tournament)
            {
                // Only in the tournament scene, rank 1 counts this win: num_win_for_ring 3 shows
                // "2 wins for the next chip" for rank 1 and "3" for other ranks. Other scenes show
                // the stored value.
                numWin = (tcurRank != 1) ? _tournamentStats.num_win_for_ring : _tournamentStats.num_win_for_ring - 1;
            }
            else
            {
                numWin = _tournamentStats.num_win_for_ring;
            }

            _textTitleGetChip.text = string.Format(TEXT_TITLE_WIN_NEXT_CHIP, numWin);

            Texture2D tournamentChip = DataManager.instance.mTournamentVo.GetTmTexture(_tournamentInfor.tm_code.ToString(), TypeTmTexture.CHIP_WINNER);
            if (tournamentChip != null)
            {
                _spriteRingSmall.texture = tournamentChip;
            }
            else
            {
                _spriteRingSmall.texture = Resources.Load<Texture>("Bold Icon\\" + _tournamentInfor.tm_chip_image);
            }
        }

        // After round 1 of a two-round tournament the label is hidden whatever the caller passed.
        if (_tournamentInfor.round == 2 && curRound == 1)
        {
            isShowing = false;
        }

        _textTitleGetChip.gameObject.SetActive(isShowing);
    }
    #endregion

    #region next button & text
    private bool SetToolTip()
    {
        // Continue requires a round count other than 1, round 1 just played, and a positive
        // max_blind on rounds[1], so rounds must then have at least two entries. Every other case
        // offers a new tournament.
        bool isContinue = false;

        if(_tournamentInfor.round == 1)
        {
            isContinue = false;
        }
        else if(curRound == 1 && _tournamentInfor.rounds[1].max_blind > 0)
        {
            isContinue = true;
        }

        _textNextToolTip.text = (!isContinue) ? TEXT_TOURNAMENT_NEW : TEXT_TOURNAMENT_CONTINUE;

        return isContinue;
    }

    private void SetBtnWithText(bool isContinue)
    {
        // Rank 1 with a next round becomes TM_HAVE_NEXT and shows the final-round label; no gem
        // price is involved.
        if (isContinue && tcurRank == 1)
        {
            _currentBtnType = TypeTmNext.TM_HAVE_NEXT;
            SetBtnTextBuyIn(TEXT_BTN_FIANL_ROUND, "0");
        }
        else if (isContinue && tcurRank >= 2)
        {
            // This branch shows the next round's USD price, rounds[curRound], with curRound being
            // 1 here. It leaves _currentBtnType as it was, so OnPressedBtnNext acts on the earlier
            // value, and only a value outside the three named types reaches the in-app purchase
            // path.
            _textBuyinChip.text = "BUY-IN: " + "$" + _tournamentInfor.rounds[curRound].buy_in_payment + "USD";
            _textBuyinGem.text = "0";
        }
        else
        {
            string chip = string.Empty;
            string gem = string.Empty;

            // A new tournament is priced at round 1's buy-in. The type starts as local and is
            // refined by SetBtnTextBuyIn from the gem amount.
            chip = MoneyFormatter.ToString(_tournamentInfor.rounds[0].buy_in_chip);
            gem = _tournamentInfor.rounds[0].buy_in_gem.ToString();
            _currentBtnType = TypeTmNext.TM_NORMAL_LOCAL;
            SetBtnTextBuyIn(chip, gem);
        }
    }

    private void SetBtnTextBuyIn(string chip, string gem)
    {
        // TM_HAVE_NEXT puts the text on the chip label unchanged, with no "BUY-IN" prefix and no
        // gem label.
        if (_currentBtnType == TypeTmNext.TM_HAVE_NEXT)
        {
            _textBuyinChip.text = chip;
        }
        else
        {
            _textBuyinChip.text = "BUY-IN : " + chip;
            _textBuyinGem.text = "×" + gem;

            // A gem price of "0" keeps the chip label at its base position and leaves the gem
            // label hidden. Otherwise, gem "5" gives "BUY-IN : <chip>," beside "×5", and the type
            // becomes world.
            if(gem.Equals("0"))
            {
                _currentBtnType = TypeTmNext.TM_NORMAL_LOCAL;
                _textBuyinChip.transform.localPosition = _btnTextLocalPosition;
            }
            else
            {
                _currentBtnType = TypeTmNext.TM_NORMAL_WORLD;
                // The 35-unit fallback applies only when the stored world position equals zero
                // exactly, which happens when the label sat at (40, 0, 0) during Awake.
                _textBuyinChip.transform.localPosition = _btnTextWorldPosition.Equals(Vector3.zero) ? 
                    _btnTextLocalPosition + Vector3.left * 35f : _btnTextWorldPosition; 
                _textBuyinChip.text += ",";
                _textBuyinGem.gameObject.SetActive(true);
            } 
        }
    } 
	
    #endregion next button & text

    #region on pressed button

    //on pressed button (next)
    private void OnPressedBtnNext()
    {
        // Normal types charge round 1's buy-in and TM_HAVE_NEXT charges round 2's. Any other type
        // starts a direct in-app purchase for tm_code, and on success switches to TM_HAVE_NEXT and
        // enters round 2.
        int chip = 0;
        int gem = 0;
        bool isShowAlert = false;
        if(_currentBtnType == TypeTmNext.TM_NORMAL_LOCAL || _currentBtnType == TypeTmNext.TM_NORMAL_WORLD)
        {
            chip = _tournamentInfor.rounds[0].buy_in_chip;
            gem = _tournamentInfor.rounds[0].buy_in_gem;
        }
        else if(_currentBtnType == TypeTmNext.TM_HAVE_NEXT)
        {
            chip = _tournamentInfor.rounds[1].buy_in_chip;
            gem = _tournamentInfor.rounds[1].buy_in_gem;
        }
        else
        {
			Singleton<StoreManager>.Instance.TmDirectInApp(_tournamentInfor.tm_code, (result) =>
			{
				if (result)
				{
					_currentBtnType = TypeTmNext.TM_HAVE_NEXT;
					OpenNewTournamet(2);
				}
			});

			return;
        }

        if (_currentBtnType == TypeTmNext.TM_NORMAL_LOCAL || _currentBtnType == TypeTmNext.TM_NORMAL_WORLD || _currentBtnType == TypeTmNext.TM_HAVE_NEXT)
		{
			// Entry happens only after the store reports the chip and gem cost as usable. The
			// round is chosen from _currentBtnType as it stands when the callback runs.
			Singleton<StoreManager>.Instance.CheckUseChipAndGem((ulong)chip, (ulong)gem, isShowAlert, (result) =>
			{
				if (result)
				{
					if (_currentBtnType == TypeTmNext.TM_HAVE_NEXT)
					{
						OpenNewTournamet(2);
					}
					else
					{
						OpenNewTournamet(1);
					}
				}
			});
		}
    }

    private void OpenNewTournamet(int round)
    {
        // The camera flag is set before the scene check, so it is set even in scenes where nothing
        // else happens.
        GameData.IsCamOn = true;
        if ((_currentBtnType == TypeTmNext.TM_NORMAL_LOCAL || _currentBtnType == TypeTmNext.TM_NORMAL_WORLD || _currentBtnType == TypeTmNext.TM_HAVE_NEXT))
        {
            if (GameData.CurrentScene == TypeScene.Tournament)
            {
                // From the tournament scene the running game is exited first, then the game scene
                // loads, and the enter request for the round is sent only after loading.
                ServerManager.instance.EXIT_GAME_REQ(() =>
                {
                    SceneLoader.Instance.LoadScene(TypeScene.Game, () => { ServerManager.instance.TOURNAMENT_ENTER_REQ(round, null); });
                });
            }
            else if (GameData.CurrentScene == TypeScene.Lobby)
            {
                // From the lobby the flags are set before loading, so the game scene starts in
                // tournament mode.
                GameData.IsStartTournament = true;
                GameData.CurrentScene = TypeScene.Tournament;
                
                SceneLoader.Instance.LoadScene(TypeScene.Game, () => { ServerManager.instance.TOURNAMENT_ENTER_REQ(round, null); });
            }
        }
    }

    //on pressed button (close)
    private void OnPressedBtnClose()
    {
		// In the tournament scene, closing exits the game and returns to the lobby; in the lobby,
		// only this window hides; other scenes do nothing.
		if (GameData.CurrentScene == TypeScene.Tournament)
		{
            ServerManager.instance.EXIT_GAME_REQ(() =>
            {
                SceneLoader.Instance.LoadScene(TypeScene.Lobby, null);
            });
        }
		else if (GameData.CurrentScene == TypeScene.Lobby)
		{
			GetComponent<UiWindow>().Hide();
		}
    }

    #endregion on pressed button
}
