/*
 * Opens the daily bonus popup in the main scene at most once per run. The static flag lets only
 * the first enable subscribe to server responses. A claimable bonus then schedules the popup after
 * a one-second delay.
 */
using UnityEngine;
using DG.Tweening;

//--------------------------------------------------
//  Desc   : 메인 씬에 데일리 보너스 팝업 띄우기
//--------------------------------------------------
public class UiOpenerDailyBonus : MonoBehaviour, IReceive
{
    string KEY_DAILY_BONUS = "KEY_DAILY_BONUS";
    private static bool isAlreadyCheck;


    private void OnEnable()
    {
        // The flag is static and never reset here, so later enables, even after OnDisable has
        // unsubscribed, return before subscribing.
        if (isAlreadyCheck)
            return;


        isAlreadyCheck = true;
        ServerManager.instance._eReceiveResData += OnReceive;
        Debug.Log(" daily index : "+ DataManager.instance.mDailyBonusList.claim_day);

        // Info already loaded with is_claim 1 is handled at once instead of waiting for a
        // response.
        if (DataManager.instance.mDailyBonusList.is_claim == 1)
        {
            OnReceive(TypeProtocol.BONUS_DAILY_INFO_RES);
        }
    }

    private void OnDisable()
    {
        ServerManager.instance._eReceiveResData -= OnReceive;
        DOTween.Kill(gameObject.GetInstanceID());
    }

    public void OnReceive(TypeProtocol receiveType)
    {
        if (receiveType.Equals(TypeProtocol.BONUS_DAILY_INFO_RES))
        {
            // The popup is scheduled only while is_claim is 1 and claim_day is 4 or below.
            if (DataManager.instance.mDailyBonusList.is_claim == 1 && DataManager.instance.mDailyBonusList.claim_day <= 4)
            {
                float delay = 1f;
                if (vi == null)
                {
                    vi = new TweenCallback(() =>
                    {
                        Ui.ShowUi<UiWindow>(TypeUiPop.DAILY_BONUS);
                    });
                }

                // The delay ignores time scale, and the tween id lets OnDisable kill a pending
                // call.
                DOVirtual.DelayedCall(delay, vi, true)
                  .SetId(gameObject.GetInstanceID());
            }
        }
    }

    /// <summary>
    /// Shared across instances and built once on first use.
    /// </summary>
    static TweenCallback vi;
}
