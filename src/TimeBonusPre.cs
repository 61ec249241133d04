/*
 * Hosts the time bonus and mega bonus views and switches between them. On enable it subscribes to
 * server responses; when is_mega_bonus is 1 it requests wheel info and refreshes the mega view
 * once that response arrives, otherwise it refreshes the time bonus view directly. After the wheel
 * stops, OnCompletWheelAnimation shows a confirm popup and sets GameData.IsMegeBonus.
 * OnStartIncreaseChip clears that flag, restores the layout, plays the chip animation and hides
 * the window.
 */
using System;
using UnityEngine;

public class TimeBonusPre : UiWindow, IReceive
{
  [SerializeField]
  private GameObject _timeBonusPop;
  [SerializeField]
  private GameObject _rootTImeBonus;
  [SerializeField]
  private GameObject _btnMegabonusConfirm;
  [SerializeField]
  private GameObject _spriteBg;
  [SerializeField]
  private ViewMegaBonus _viewMegaonus;
  [SerializeField]
  private ViewTimeBonus _viewTimeBonus;

  public static event Action eOnCompletGetChips;

  private void OnEnable()
  {
    ServerManager.instance._eReceiveResData += new Action<TypeProtocol>(this.OnReceive);
    // The popup is sent to the back first and the background after it, so the background ends up
    // lowest with the popup just above it.
    this._timeBonusPop.transform.SetAsFirstSibling();
    this._spriteBg.transform.SetAsFirstSibling();
    if (DataManager.instance.mTimeBonus.is_mega_bonus == 1)
      ServerManager.instance.GET_MEGA_BONUS_SPIN_INFO_REQ();
    else
      this._viewTimeBonus.RefreshViewAll();
  }

  private void OnDisable()
  {
    this._viewMegaonus.OnClosed();
    this._viewTimeBonus.OnClosed();
    ServerManager.instance._eReceiveResData -= new Action<TypeProtocol>(this.OnReceive);
  }

  public void OnReceive(TypeProtocol receiveType)
  {
    if (!receiveType.Equals((object) TypeProtocol.GET_MEGA_BONUS_SPIN_INFO_RES))
      return;
    this._viewMegaonus.RefreshViewAll();
  }

  public void OnCompletWheelAnimation()
  {
    this._timeBonusPop.transform.SetAsLastSibling();
    // This flag tells OnStartIncreaseChip to undo the popup layout when the chips are collected.
    GameData.IsMegeBonus = true;
    this._timeBonusPop.SetActive(true);
    this._rootTImeBonus.SetActive(false);
    this._btnMegabonusConfirm.SetActive(true);
  }

  public void OnStartIncreaseChip(ulong bonusChip = 16000)
  {
    // Listeners run before the chip animation; ViewTimeBonusTimer subscribes here to reset its
    // button and request fresh bonus info.
    if (TimeBonusPre.eOnCompletGetChips != null)
      TimeBonusPre.eOnCompletGetChips();
    if (GameData.IsMegeBonus)
    {
      GameData.IsMegeBonus = false;
      this._btnMegabonusConfirm.SetActive(false);
      this._timeBonusPop.SetActive(false);
      this._rootTImeBonus.SetActive(true);
    }
    new AniChipSend(Ui.GetChipAnimationTarget().position, Singleton<ChipManager>.Instance.GetCurrentChip().gameObject, Ui.GetChipAnimationWaitTarget()).StartAnimation();
    // Counts the displayed balance up from chip minus bonusChip to the stored chip value.
    Singleton<ChipManager>.Instance.StartIncreaseChipAnimation(DataManager.instance.mMyInfo.chip, DataManager.instance.mMyInfo.chip - bonusChip, true, (Action) null);
    this.Hide();
  }
}
