/*
 * Turns an action-button index into a BET_REQ and sends it on the game connection, either at once
 * or after a short delay. DoAction picks the timing and DoSend builds the request. DoSend reads
 * the seat's chips from DataManager, sets the bet state and amount for the index and plays a
 * matching sound. It then zeroes the timeout-fold counter and marks that an action was taken this
 * turn.
 */
using DG.Tweening;
using CYDARIA.Packet;
public class CommandPre : UiWindow
{
  public void DoAction(int typeIdx, ulong raiseMoney = 0, bool isDirectMessage = false, bool isPrecheck = false)
  {
    if (isDirectMessage)
    {
      this.DoSend(typeIdx, raiseMoney);
      return;
    }
    // The delayed send is tagged with this GameObject's instance id so it can be killed by that
    // id; a preselected action waits 0.5 s instead of 0.3 s.
    DOVirtual.DelayedCall(isPrecheck ? 0.5f : 0.3f, (TweenCallback) (() => this.DoSend(typeIdx, raiseMoney)), true).SetId<Tween>(this.gameObject.GetInstanceID());
  }

  public void DoSend(int typeIdx, ulong raiseMoney = 0)
  {
    BET_REQ data = new BET_REQ();
    data.auth_token = DataManager.instance.mAuthToken;
    // num is what the seat still owes to reach call_chip, and num2 adds last_bet_chip to it; e.g.
    // call 100, already in 40, last bet 60 gives num 60 and num2 120, and index 1 then sends 120.
    ulong num = DataManager.instance.mMyGameInfo.call_chip - DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].current_bet_chip;
    ulong num2 = num + DataManager.instance.mMyGameInfo.last_bet_chip;
    switch (typeIdx)
    {
      case 0:
        Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.Fold);
        data.selected_bet_state = 1;
        break;
      case 1:
        if (num == 0UL)
        {
          Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.Check);
          data.selected_bet_state = 2;
          break;
        }
        Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.Bet);
        data.selected_bet_state = 4;
        data.bet_chip = num2 != 0UL ? num2 : num;
        break;
      case 2:
        Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.Bet);
        data.selected_bet_state = num != 0UL ? 5 : 3;
        data.bet_chip = raiseMoney;
        break;
      case 3:
        Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.Bet);
        data.selected_bet_state = 6;
        data.bet_chip = DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip;
        break;
    }
    GameData.TimeOutFoldCount = 0;
    GameData.IsActionOnMyTurn = true;
    Network.instance.Send(data, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
  }
}
