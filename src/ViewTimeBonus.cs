/*
 * Shows time bonus progress and claims the bonus. RefreshViewAll reads the bonus index (capped at
 * 4), shows the bonus amount, turns on one status object per collected step, and sends the claim
 * request at most once per opening. The close button hands the claimed chip amount to TimeBonusPre
 * and hides the window. OnClosed turns the same status objects back off.
 */
using DG.Tweening;
using CYDARIA.Packet;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewTimeBonus : MonoBehaviour, IReceive
{
  [SerializeField]
  private Text _textMoney;
  [SerializeField]
  private UiButton _btnClose;
  private List<GameObject> _listStatus = new List<GameObject>();
  [SerializeField]
  private Transform _listParent;
  [SerializeField]
  private TimeBonusPre _present;
  private DateChecker _dateChecker;
  public int _curGettingIndex;
  private bool _isSendRequest;

  private void Awake()
  {
    this._btnClose.AddListener = new Action(this.OnPressedBtnClose);
  }

  private void OnEnable()
  {
    ServerManager.instance._eReceiveResData += new Action<TypeProtocol>(this.OnReceive);
  }

  private void OnDisable()
  {
    ServerManager.instance._eReceiveResData -= new Action<TypeProtocol>(this.OnReceive);
  }

  public void RefreshViewAll()
  {
    this._curGettingIndex = DataManager.instance.mTimeBonus.time_bonus_index;
    // An index of 5 or more is capped at 4, so at most the first four status objects light up.
    if (this._curGettingIndex >= 5)
    {
      Debug.Log((object) "Index bigger than 5 will be change to 4.");
      this._curGettingIndex = 4;
    }
    Debug.Log((object) (" current index : " + (object) DataManager.instance.mTimeBonus.time_bonus_index));
    this._dateChecker = this.GetComponent<DateChecker>();
    ulong num = DataManager.instance.mTimeBonus.chip;
    // A zero chip value shows the fixed "14K" label instead of the formatted amount.
    this._textMoney.text = num <= 0UL ? "14K" : MoneyFormatter.ToString((double) num);
    this.gameObject.SetActive(true);
    this.InitWithTImeBonus();
  }

  private void InitWithTImeBonus()
  {
    // The status list is built once from the children in order and reused on later openings.
    if (this._listStatus.Count.Equals(0))
    {
      for (int index = 0; index < this._listParent.childCount; ++index)
        this._listStatus.Add(this._listParent.GetChild(index).gameObject);
    }
    for (int index = 0; index < this._curGettingIndex; ++index)
      this._listStatus[index].SetActive(true);
    this.ClaimCommon();
  }

  public void OnClosed()
  {
    if (this._listStatus.Count == 0)
      return;
    this._isSendRequest = false;
    // Uses the same _curGettingIndex that InitWithTImeBonus used, so exactly the objects it turned
    // on are turned off.
    for (int index = 0; index < this._curGettingIndex; ++index)
      this._listStatus[index].SetActive(false);
    this.gameObject.SetActive(false);
  }

  private void ClaimCommon()
  {
    // _isSendRequest is reset when the window closes, so each opening sends the claim request once.
    if (this._isSendRequest)
      return;
    UiLobby.aUpdateTextChipOrGemPreventOnce(true, false);
    ServerManager.instance.CLAIM_TIME_BONUS_REQ();
    this._isSendRequest = true;
  }

  private void OnPressedBtnClose()
  {
    // The amount comes from the claim response data, not from the time bonus info shown in
    // _textMoney.
    this._present.OnStartIncreaseChip(DataManager.instance.mTimeBonusClaimData.chip);
    this.transform.FindParent().GetComponent<UiWindow>().Hide();
  }

  public void OnReceive(TypeProtocol receiveType)
  {
  }
}
