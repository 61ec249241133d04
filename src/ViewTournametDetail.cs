/*
 * Fills the tournament detail panel from a TOURNAMENT_DETAIL and starts the entry flow when a
 * round is chosen. RefreshViewAll stores the detail and refreshes one round view per round. It
 * then sets the title, the chip and prize images and the chip progress gauge. Pressing a round
 * first checks for server maintenance, then either buys entry in the store or checks the chip and
 * gem costs. On success the Game scene loads and the enter request is sent with the chosen round.
 */
using UnityEngine.UI;
using TaldaLor.Protocol;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using DG.Tweening;
using System.Text;

public class ViewTournametDetail : MonoBehaviour
{
	[Header("information")]	
	[SerializeField] Text _textTitle;
	[SerializeField] Text _textGemPrize;
	[SerializeField] RawImage _spriteChip;
	[SerializeField] RawImage _spritePrize;
	[SerializeField] Text _textLeftChipToget;

	[Header ("etc")]
	[SerializeField] UiButton _btnRules;
	[SerializeField] GameObject _objGuage;

	[SerializeField] Transform _roundParent;
	[SerializeField] Transform _parentChipPrograssOn;
	[SerializeField] Transform _parentChipPrograssOff;

	Vector3 _prizeLocalPosition = new Vector3 (0, -50f, 0f);
	/// <summary>
	/// Applied as the prize image's local position at the end of DownLoadSprite.
	/// </summary>
	Vector3 _prizeWorldPosition = new Vector3 (-44f, -50f, 0f);

	TOURNAMENT_DETAIL _tournamentDetail;
    readonly string TEXT_TITLE_FIR = "Win the tournament ";
    readonly string TEXT_TITLE_SEC = " times \nto get a chip";

	StringBuilder _builder = new StringBuilder ();

	List<ViewTournamentRound> _viewRoundLIst = new List<ViewTournamentRound>();


	public int curChip = 1;

	/// <summary>
	/// Round number chosen for entry, or -1 when none is pending.
	/// </summary>
	int curSelectedRound = -1;

	private void Awake()
	{
		_btnRules.AddListener = OnPressedBtnRules;

		// Round views are taken in child order, so list index i is child i. All of them start
		// hidden.
		for (int i = 0; i < _roundParent.childCount; i++) 
		{
			_viewRoundLIst.Add (_roundParent.GetChild (i).GetComponent<ViewTournamentRound> ());
			_viewRoundLIst [i].AddListener (OnPressedBtnEnterTournament);
			_viewRoundLIst [i].gameObject.SetActive (false);
		}
	}

	public void RefreshViewAll(TOURNAMENT_DETAIL detail)
	{
		_tournamentDetail = detail;
		InitWithRound ();
		InitWithTournamentInformatioin ();
	}

	void InitWithRound()
	{
		// The round count must not exceed the number of round views or of entries in rounds. The
		// last argument is true only when next_round equals 2.
		for (int i = 0; i < _tournamentDetail.tournamentInfor.round; i++) 
		{
			_viewRoundLIst [i].RefreshViewAll (
				_tournamentDetail.tournamentInfor.category_code, 
				_tournamentDetail.tournamentInfor.max_players, 
				_tournamentDetail.tournamentInfor.rounds [i],
				_tournamentDetail.tournamentStats.next_round == 2 ? true : false
			);
		}
	}

	void InitWithTournamentInformatioin()
	{
        _textTitle.text = _tournamentDetail.tournamentInfor.title;

        if (_tournamentDetail.tournamentStats.num_ring >= 99)
        {
            // StartCoroutine runs DownLoadSprite up to its final yield at once, and that method
            // uses _builder for resource paths. The title text must therefore be built after this
            // call returns.
            StartCoroutine(DownLoadSprite("im_shopitem_04"));

            _builder.Remove(0, _builder.Length);
            _builder.Append(TEXT_TITLE_FIR).Append(_tournamentDetail.tournamentStats.num_win_for_ring).Append(TEXT_TITLE_SEC);
           _objGuage.SetActive(false);

        }
        else
        {
            StartCoroutine(DownLoadSprite(_tournamentDetail.tournamentInfor.tm_chip_image));

            _builder.Remove(0, _builder.Length);
            _builder.Append(TEXT_TITLE_FIR).Append(_tournamentDetail.tournamentStats.num_win_for_ring).Append(TEXT_TITLE_SEC);

            // Example: num_win_for_ring 2 gives curChip 3, so the first three progress icons are
            // on and the rest are off. The label then reads "Win the tournament 2 times", with "to
            // get a chip" on a new line.
            int curChip = 5 - _tournamentDetail.tournamentStats.num_win_for_ring;

            for (int i = 0; i < _parentChipPrograssOn.childCount; i++)
            {
				if (i < curChip) 
				{
					_parentChipPrograssOn.GetChild (i).gameObject.SetActive (true);
				} 
				else {
					_parentChipPrograssOn.GetChild (i).gameObject.SetActive (false);
				}
            }
            _objGuage.SetActive(true);
			_textLeftChipToget.text = _builder.ToString ();
        }
    }

/// <summary>
/// Prefers textures cached in mTournamentVo for this tm_code and falls back to Resources under
/// "Bold Icon/". All the work runs before the single yield.
/// </summary>
IEnumerator DownLoadSprite(string chipName)
	{
		//{chip}
		Texture2D t2 = DataManager.instance.mTournamentVo.GetTmTexture (_tournamentDetail.tournamentInfor.tm_code.ToString(), TypeTmTexture.CHIP_WINNER);
		if (t2 != null) 
		{
			_spriteChip.texture = t2;
        }
        else
        {
			_spriteChip.texture = Resources.Load<Texture> ("Bold Icon/" + chipName);
		}

        //{prize}
		Texture2D t = DataManager.instance.mTournamentVo.GetTmTexture (_tournamentDetail.tournamentInfor.tm_code.ToString(), TypeTmTexture.PRIZE_INGAME);
		if (t != null) 
		{	
			_spritePrize.texture = t;
        }
        else
        {
			_builder.Remove (0, _builder.Length);

			if (_tournamentDetail.tournamentInfor.category_code == 1) {//오전
				// Example: category 1 with tm_code 7 loads "Bold Icon/im_to_rewardtxt_7".
				_builder.Append ("Bold Icon/im_to_rewardtxt_").Append (_tournamentDetail.tournamentInfor.tm_code);
			} else {//스페셜
				_builder.Append ("Bold Icon/im_sp_rewardtxt_").Append (_tournamentDetail.tournamentInfor.tm_code);
			}

			_spritePrize.texture = Resources.Load<Texture> (_builder.ToString ());
		}

		_spritePrize.SetNativeSize ();


		ulong prize_gem = 0;

		// A one-round tournament shows the first gem prize of round 1; any other shows the first
		// gem prize of round 2.
		if (_tournamentDetail.tournamentInfor.round == 1) {
			prize_gem = _tournamentDetail.tournamentInfor.rounds [0].prize_gem [0];
        }
        else
        {
			prize_gem = _tournamentDetail.tournamentInfor.rounds [1].prize_gem [0];
        }


        _textGemPrize.text = "×" + prize_gem;
		_textGemPrize.transform.parent.gameObject.SetActive (true);
        _spritePrize.transform.localPosition = _prizeWorldPosition;
        yield return null;
	}

	void OnPressedBtnEnterTournament(int round)
	{
		// Nothing happens while the maintenance check returns true.
		if (DataManager.instance.mServerMaintenance.CheckUnderTheServerMainterance (40f) == true) {
			return;
		}
		
		curSelectedRound = round;

        GameData.CurrentSelectedTmRound = curSelectedRound;


		//get chip ticket
		int chip = _tournamentDetail.tournamentInfor.rounds [round - 1].buy_in_chip;

		//get gem ticket
		int gem = _tournamentDetail.tournamentInfor.rounds [round - 1].buy_in_gem;

		// flash ticket
		float inApp = _tournamentDetail.tournamentInfor.rounds[round-1].buy_in_payment;

		//is flash tourneyment ?
		bool isFlashTournament = _tournamentDetail.tournamentInfor.category_code == 2 ? true : false;

		// A round with an in-app price goes to a direct store purchase unless next_round is 2. In
		// that case its chip and gem costs are zeroed and it takes the normal check. Category 2
		// marks a flash tournament for that check.
		if (inApp != 0 && _tournamentDetail.tournamentStats.next_round != 2) 
		{
			Singleton<StoreManager>.Instance.TmDirectInApp (_tournamentDetail.tournamentInfor.tm_code, (isPurchaseSuccessed) => 
			{
				OnCompleteCheckListener (isPurchaseSuccessed);
			});
			return;
		} 
		else if (inApp != 0 && _tournamentDetail.tournamentStats.next_round == 2)
		{
			chip = 0;
			gem = 0;
		}

		//check use chip and gem on WINDOW ... 
		Singleton<StoreManager>.Instance.CheckUseChipAndGem ((ulong)chip, (ulong)gem, isFlashTournament, OnCompleteCheckListener);
	}

	void OnCompleteCheckListener(bool result)
	{
		if (result == true) 
		{	
			GameData.IsCamOn = true;
			GameData.CurrentScene = TypeScene.Tournament;
			// The enter request is sent only after the Game scene loads, and then the pending
			// round is cleared. A failed check leaves curSelectedRound set.
			SceneLoader.Instance.LoadScene (TypeScene.Game, () => 
			{
				GameData.IsStartTournament = true;
				ServerManager.instance.TOURNAMENT_ENTER_REQ (curSelectedRound, null);

				curSelectedRound = -1;
			});
		}
	}

	void OnPressedBtnRules ()
	{
		Ui.ShowUi<UiWindow> (TypeUiPop.TOURNAMENT_RULE);
	}
}
