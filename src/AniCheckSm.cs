/*
 * After a delay of three seconds per winner, checks whether server maintenance starts within ten
 * minutes while in the game scene. If so, it asks the server to leave the game and then loads the
 * lobby.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 이벤트, 공지, 정비에 대한 체크 애니메이션
/// </summary>
public class AniCheckSm : AANiBase
{
    int _winnerCount; // 위너 카운트
    
    public AniCheckSm(int winnerCount)
    {
        _winnerCount = winnerCount;
        // The fixed id is shared by every instance, so the IsTweening check in StartAnimation
        // stops a second pending check from being scheduled.
        uniqueId = 98574324;
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        // 이벤트, 공지, 정비검색 아직 처리되어지지 않았을 경우
        if (DOTween.IsTweening(uniqueId))
        {
            return this;
        }

        float delayTime = _winnerCount * 3;
        DOVirtual.DelayedCall(delayTime, () =>
        {
            CheckMainTetnance();
        }).SetId(uniqueId);

        return this;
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

    void CheckMainTetnance()
    {
        IsRunning = false;
        if (GameData.CurrentScene == TypeScene.Game)
        {
            if (DataManager.instance.mServerMaintenance.GetLeftTimeToBegin().TotalMinutes <= 10d)
            {
                ServerManager.instance.EXIT_GAME_REQ(() =>
                {
                    SceneLoader.Instance.LoadScene(TypeScene.Lobby);
                });
            }
        }
    }

    public override void UpdateStatus()
    {
        if (IsRunning)
        {
            // Stopping early runs the maintenance check right away instead of waiting for the
            // delay.
            CheckMainTetnance();
        }
    }
}
