using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 칩을 다른 플레이어에게 보낼때 애니메이션
/// </summary>
public class AniChipSend : AANiBase
{
    bool isKilling = false;

    GameObject _chipObject; // 칩 오브젝트
    Transform _chipWaitTarget; // 칩 대기 장소
    Vector3 _targetPosition = Vector3.zero; // 타겟 월드 포지션

    const float SEND_DELAY = .05f; // 칩 애니메이션 실행 간격 초
    List<GameObject> _chipList = new List<GameObject>();

    public AniChipSend(Vector3 targetPosition, GameObject chipObject, Transform waitTarget)
    {
        // 칩 셋팅
        _chipList.Clear();
        // The prefab depends on the scene: chipBonus in the lobby, chip everywhere else.
        GetChip();

        _chipWaitTarget = waitTarget; // 칩이 대기되어지는 장소
        _targetPosition = targetPosition; // 칩을 받는 대상의 월드 포지션

        // Kill(uniqueId) stops every tween with this id, including another instance's if it drew
        // the same number.
        uniqueId = UnityEngine.Random.Range(0, 100000); // 애니메이션 ID 랜덤 부여
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        SoundManager.Instance.PlayEffect(TypeEffect.Chip_collect);

        float selectCollectionChipWaitTime = .2f; // 칩이 모여서 대기중일 때간
        float delay = SEND_DELAY;
        // 20 chips, each 0.05 s after the last: chip i takes off at 0.2 + 0.05*(i+1) s, so the
        // first at 0.25 s and the last at 1.2 s, each flying 0.7 s.
        for (int i = 0; i < 20; i++)
        {
            if (isKilling)
            {
                break;
            }
            // 칩 오브젝트 생성
            var chipObj = UnityEngine.Object.Instantiate(_chipObject);
            chipObj.transform.SetParent(_chipWaitTarget);
            chipObj.transform.localPosition = Vector3.zero;
            chipObj.transform.localScale = Vector3.one;
            chipObj.transform.localRotation = Quaternion.identity;
            // Stays hidden at the wait target until its delayed call fires.
            chipObj.SetActive(false);
            _chipList.Add(chipObj);
            // 칩 생성 후 이동은 딜레이시간 만큼 지연시간이 적용된 후
            SendChip(chipObj.transform, delay + selectCollectionChipWaitTime);
            delay += SEND_DELAY;            
        }

        if (!isKilling)
        {
            // After the loop delay is 1.05, so IsRunning clears at 1.25 s, while the last chip is
            // still in flight until 1.9 s.
            DOVirtual.DelayedCall(selectCollectionChipWaitTime + delay, () =>
            {
                IsRunning = false;
            }).SetId(uniqueId);
        }        

        return this;
    }

    /// <summary>
    /// 칩이 날라간다.
    /// </summary>
    /// <param name="chip"></param>
    void SendChip(Transform chip, float delay)
    {
        // 칩 오브젝트 생성 후 이동은 딜레이시간 만큼 지연시간이 적용된 후
        DOVirtual.DelayedCall(delay, () =>
        {
            chip.gameObject.SetActive(true);

            //칩이 날라간다.
            chip.DOMove(_targetPosition, .7f).SetEase(Ease.InOutQuart).SetId(uniqueId).OnComplete(() =>
            {
                // The chip may already have been destroyed by the time the move completes.
                if (chip != null)
                    chip.gameObject.SetActive(false);
            });
        }).SetId(uniqueId);
    }

    public override void StopAnimation()
    {
        if (IsRunning)
        {
            isKilling = true;
            DOTween.Kill(uniqueId);
            UpdateStatus();
        }
        // Chips are destroyed on every stop, even when IsRunning is already false.
        for (int i = 0; i < _chipList.Count; i++)
        {
            if (_chipList[i] != null)
            {
                UnityEngine.Object.Destroy(_chipList[i]);
            }
        }
        _chipList.Clear();
        IsRunning = false;
        isKilling = false;
    }

    public override void UpdateStatus()
    {
        if (IsRunning)
        {
            // 칩이 활성화되어져있을 경우 Deactivate
            for (int i = 0; i < _chipList.Count; i++)
            {
                if (_chipList[i] != null)
                {
                    // Every chip jumps to the target and is hidden, as if its flight had finished.
                    _chipList[i].transform.position = _targetPosition;
                    _chipList[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Texture자체를 GameObject로 바꿔야하기 때문에 어쩔 수 없이 앞에서 사용
    /// </summary>
    void GetChip()
    {
        if (GameData.CurrentScene == TypeScene.Lobby)
        {
            _chipObject = Resources.Load("Prefabs/chipBonus") as GameObject;
        }
        else
        {
            _chipObject = Resources.Load("Prefabs/chip") as GameObject;
        }
    }
}
