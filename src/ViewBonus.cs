/*
 * Displays the welcome bonus popup. It reads the daily bonus list stored in DataManager when
 * enabled, marks the days already claimed and highlights the current day. Both the close and
 * confirm buttons send the claim request. When the server confirms the claim, the popup animates
 * the chip and gem counters up by the claimed amounts, hides itself and clears is_claim in the
 * stored list. Server responses are handled only while the popup is enabled.
 */
using CYDARIA.Packet;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 데일리 보너스 뷰.
/// </summary>
public class ViewBonus : UiWindow, IReceive
{

    [SerializeField] private Text         _textTitle       = null    ;
    [SerializeField] private Text         _textClaimTitle  = null    ;
    [SerializeField] private UiButton     _btnClose        = null    ;
    [SerializeField] private UiButton     _btnConfirm      = null    ;

    [SerializeField] private Transform _parentBonusList = null;
    /// <summary>
    /// Holds one ViewDay per day, in the child order of _parentBonusList.
    /// </summary>
    private List<ViewDay> _listGift = new List<ViewDay>();

    /// <summary>
    /// Zero-based index of the day being claimed, copied from claim_day.
    /// </summary>
    private int           claimDate;
    private Sprite        _bgHighlight;

    private const string TITLE = "WELCOME BONUS - DAY ";
    private GET_DAILY_BONUS_INFO_RES _dailyBonusList;
        // ########################################################################
        // 초기화.
        // ########################################################################

        private void Awake()
        {
            for (int i = 0; i < _parentBonusList.childCount; i++)
            {
                // Each day slot's ViewDay sits on the first child of the slot, not on the slot
                // itself.
                _listGift.Add(_parentBonusList.GetChild(i).GetChild(0).GetComponent<ViewDay>());
            }
            _btnClose.AddListener   = OnPressedBtnClose;
            _btnConfirm.AddListener = OnPressedBtnClaimGift;
            _bgHighlight            = Resources.Load<Sprite>("Bg/im_dreward_bg_s");
        }

        // ########################################################################
        // 활성화.
        // ########################################################################

        private void OnEnable()
        {

            ServerManager.instance._eReceiveResData += OnReceive;
        _dailyBonusList = DataManager.instance.mDailyBonusList;
            claimDate = _dailyBonusList.claim_day;
            InitWithDailyBonus();
        }

        // ########################################################################
        // 비활성화.
        // ########################################################################

        private void OnDisable()
        {

            ServerManager.instance._eReceiveResData -= OnReceive;
        }

        // ########################################################################
        // 환영 보너스.
        // ########################################################################

		private void InitWithDailyBonus()
        {
            // The title is one-based. For example, a claim_day of 2 shows DAY 3.
            _textTitle.text = TITLE + (claimDate + 1);
            StringBuilder builder = new StringBuilder();
        // The reward lookup is capped at index 4, so every day from the fifth on shows the fifth
        // reward. For example, claim_day 7 uses daily_bonuses[4].
        int giftIndex = _dailyBonusList.claim_day < 5 ? _dailyBonusList.claim_day : 4;
        int gem = _dailyBonusList.daily_bonuses[giftIndex].gem;
        ulong chip = _dailyBonusList.daily_bonuses[giftIndex].chip;
        builder.Append(MoneyFormatter.ToString(chip)).Append(" CHIPS + ").Append(gem).Append("GEMS");
            _textClaimTitle.text = builder.ToString();
            for (int i = 0; i < _listGift.Count; i++)
            {
                // Days before claimDate are marked claimed, and only the day at claimDate gets the
                // highlight background.
                _listGift[i].RefreshViewAll(i >= claimDate ? false : true, i == claimDate ? _bgHighlight : null);
            }
        }

        private void ChipAnimation()
        {
        new AniChipSend(Ui.GetChipAnimationTarget().position, Singleton<ChipManager>.Instance.GetCurrentChip().gameObject, Ui.GetChipAnimationWaitTarget()).StartAnimation();
        DAILY_BONUS_INFO claimInfo = DataManager.instance.mDailyBonus;
        // The counters start at current minus claimed and rise to current, for chips and gems
        // separately.
        Singleton<ChipManager>.Instance.StartIncreaseChipAnimation(DataManager.instance.mMyInfo.chip, DataManager.instance.mMyInfo.chip - claimInfo.chip, true);
        Singleton<ChipManager>.Instance.StartIncreaseChipAnimation(DataManager.instance.mMyInfo.gem, DataManager.instance.mMyInfo.gem - (ulong)claimInfo.gem, false);
    }

        // ########################################################################
        // 상속.
        // ########################################################################

        private void PressedCommon()
        {

            UiLobby.aUpdateTextChipOrGemPreventOnce(true, true);
            ServerManager.instance.CLAIM_DAILY_BONUS_REQ();
        }

        // ########################################################################
        // 이벤트.
        // ########################################################################

        private void OnPressedBtnClaimGift()
        {
            PressedCommon();
        }

        private void OnPressedBtnClose()
        {

        // Closing claims the bonus too, so the popup cannot be closed without sending the claim.
        PressedCommon();
        }

        // ########################################################################
        // 통신.
        // ########################################################################

        public void OnReceive(TypeProtocol receiveType)
        {

            if (receiveType.Equals(TypeProtocol.BONUS_DAILY_CLAIM_RES))
            {
            ChipAnimation();
                // The popup hides and is_claim is cleared only after the server confirms, so a
                // failed request leaves it open.
                gameObject.SetActive(false);
            DataManager.instance.mDailyBonusList.is_claim = 0;
        }
        }
    }
