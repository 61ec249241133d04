/*
 * After three seconds per winner, acts on a tournament result only if the target seat is the local
 * player's seat. A rank of -1 sends a leave-game request and loads the lobby; any other rank opens
 * the tournament result window with that rank as text.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 토너먼트 결과 처리 애니메이션
/// </summary>
public class AniTmResult : AANiBase
{
    int _rank;
    int _winnerCount;
    int _targetSeatNo;

    public AniTmResult(int targetSeatNo, int winnerCount, Transform target, int isLessThenSecond = -1)
    {
        // The parameter named isLessThenSecond carries the rank, and its default of -1 selects the
        // leave path.
        this._rank = isLessThenSecond;
        this._winnerCount = winnerCount;
        this._targetSeatNo = targetSeatNo;
        uniqueId = target.gameObject.GetInstanceID();
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        if (DOTween.IsTweening(uniqueId))
        {
            return this;
        }

        float delayTime = _winnerCount * 3;
        DOVirtual.DelayedCall(delayTime, () =>
        {
            // Clearing IsRunning first keeps a later StopAnimation from repeating the outcome
            // through UpdateStatus.
            IsRunning = false;
            if (_rank == -1)
            {
                SetToLessThenSecond();
            }
            else
            {
                SetToBetterThenSecond();
            }
        }).SetId(uniqueId);

        return this;
    }

    void SetToBetterThenSecond()
    {
        if (_targetSeatNo == DataManager.instance.mMySeatNo)
        {
            Ui.ShowUi<UiWindow>(TypeUiPop.TOURNAMENT_RESULT, _rank.ToString());
        }
    }

    void SetToLessThenSecond()
    {
        if (_targetSeatNo == DataManager.instance.mMySeatNo)
        {
            ServerManager.instance.EXIT_GAME_REQ(() =>
            {
                SceneLoader.Instance.LoadScene(TypeScene.Lobby);
            });
        }
    }

    public override void StopAnimation()
    {
        if (IsRunning)
        {
            DOTween.Kill(uniqueId);
            UpdateStatus();
        }
        IsRunning = false;
    }
    
    public override void UpdateStatus()
    {
        // A stop before the delay fires performs the outcome immediately.
        if (IsRunning)
        {
            if (_rank == -1)
            {
                SetToLessThenSecond();
            }
            else
            {
                SetToBetterThenSecond();
            }
        }
    }
}
