/*
 * Runs the mega bonus wheel. RefreshViewAll copies each segment's chip value from the wheel info,
 * labels the wheel, fades and slides the view up, then fades out the covering blocks one by one
 * and enables the spin button. Pressing spin sends a request; the spin index response starts the
 * animation, which ends on the winning segment. When the wheel stops, the prize is shown, the
 * other segments are dimmed, and TimeBonusPre shows its confirm popup. Confirming passes the prize
 * to TimeBonusPre and slides the view back down. Tweens are tagged with the GameObject's instance
 * ID so that OnClosed can kill them all at once.
 */
using DG.Tweening;
using CYDARIA.Packet;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ViewMegaBonus : MonoBehaviour, IReceive
{
  [SerializeField]
  private Text _textPrize;
  [SerializeField]
  private UiButton _btnConfirm;
  [SerializeField]
  private GameObject _btnClose;
  [SerializeField]
  private UiButton _btnSpinNow;
  [SerializeField]
  private TimeBonusPre _present;
  /// <summary>
  /// Starting colour of every block, so the segments begin covered at 75% opacity.
  /// </summary>
  private Color _blockColor = new Color(0.0f, 0.0f, 0.0f, 0.75f);
  /// <summary>
  /// Number of full turns the wheel makes before it lands on the target angle.
  /// </summary>
  public int _cycleCount = 10;
  private float _cycleDegree = -360f;
  /// <summary>
  /// Holds one chip value per segment. Entry i belongs to server spin index i+1.
  /// </summary>
  private ulong[] _bonusChips = new ulong[12];
  /// <summary>
  /// With 12 segments, 30 degrees each covers the full 360-degree circle.
  /// </summary>
  private float _diffAngle = 30f;
  private float _startAngle = 15f;
  private Vector3 _firstPosition = new Vector3(0.0f, -150f, 0.0f);
  private Vector3 _targetMovePosition = Vector3.zero;
  [Header("Animation")]
  [SerializeField]
  private CanvasGroup _group;
  [SerializeField]
  private Transform _spinArrow;
  [SerializeField]
  private Transform _wheelTrans;
  [SerializeField]
  private Transform _lampParent;
  [SerializeField]
  private Transform _blockParent;
  public float blockReleaseTime = 0.1f;
  public float blockReleaseTimeDelay = 0.07f;
  public float blockReleaseTimeStartDelay = 0.07f;
  public float time = 0.05f;
  public float lampTime = 0.25f;
  private Text _textSpin;
  private GameObject _btnDisable;
  private Rigidbody _rbWheel;
  private int _targetIndex;
  private float _targetAngleZ;

  private void Awake()
  {
    // The confirm button is wired once in Awake. The spin button is wired in InitWithRefresh.
    this._btnConfirm.AddListener = new Action(this.OnPressedBtnConfirmMegabonus);
  }

  private void OnEnable()
  {
    // The listener is active only while the view is enabled. RefreshViewAll enables the view,
    // which triggers this subscription.
    ServerManager.instance._eReceiveResData += new Action<TypeProtocol>(this.OnReceive);
  }

  private void OnDisable()
  {
    ServerManager.instance._eReceiveResData -= new Action<TypeProtocol>(this.OnReceive);
  }

  private void InitWithRefresh()
  {
    this._btnSpinNow.AddListener = new Action(this.OnPressedBtnSpinWheel);
    // Both child lookups go by name, so the spin button's children must keep the names "textBtn"
    // and "btnSpinDisable".
    this._textSpin = this._btnSpinNow.transform.Find("textBtn").GetComponent<Text>();
    this._btnDisable = this._btnSpinNow.transform.Find("btnSpinDisable").gameObject;
  }

  public void SetSpinIndex()
  {
    // The spin index is 1-based: a value of 1 maps to _bonusChips[0].
    this._targetIndex = DataManager.instance.mMegaBonusSpinIndex.spin_index;
    Debug.Log((object) (" @@@@@ target index : " + (object) this._targetIndex + " // target chip : " + (object) this._bonusChips[this._targetIndex - 1]));
  }

  public void RefreshViewAll()
  {
    System.Collections.Generic.List<MEGA_BONUS_INFO> mMegaBonusWheelInfo = DataManager.instance.mMegaBonusWheelInfo;
    for (int index = 0; index < mMegaBonusWheelInfo.Count; ++index)
    {
      this._bonusChips[index] = mMegaBonusWheelInfo[index].chip;
      this._wheelTrans.GetChild(index).GetComponent<Text>().text = MoneyFormatter.ToStringComma(this._bonusChips[index], true);
    }
    // _btnDisable serves as the marker that InitWithRefresh has run. SetBtnSpinNow needs the
    // references it sets, so it must run first.
    if ((UnityEngine.Object) this._btnDisable == (UnityEngine.Object) null)
      this.InitWithRefresh();
    this.gameObject.SetActive(true);
    this._btnClose.SetActive(true);
    this.SetBtnSpinNow(false);
    this.StartMoveUpWheel();
  }

  public void OnClosed()
  {
    this.gameObject.SetActive(false);
    this._btnClose.SetActive(false);
    // Passing false stops every tween with this ID where it is, without jumping the tween to its
    // end.
    DOTween.Kill((object) this.gameObject.GetInstanceID(), false);
  }

  private void SetTaretAngle()
  {
    // For target index 3, max = 30*3+15 = 105 and min = 75. The wheel therefore stops at a random
    // angle inside that segment's 30-degree span.
    float num1 = this._diffAngle * (float) this._targetIndex + this._startAngle;
    float num2 = num1 - this._diffAngle;
    this._targetAngleZ = UnityEngine.Random.Range(num2, num1);
    Debug.Log((object) ("@@@@@ - min : " + (object) num2 + " // max : " + (object) num1));
  }

  private void SetBtnSpinNow(bool isActiveBtnSpinNow)
  {
    this._btnDisable.SetActive(!isActiveBtnSpinNow);
    this._textSpin.color = isActiveBtnSpinNow ? UnityEngine.Color.white : UnityEngine.Color.gray;
    // Turning off raycasts and interaction on the group blocks every input to the wheel panel, not
    // just the spin button.
    this._group.blocksRaycasts = isActiveBtnSpinNow;
    this._group.interactable = isActiveBtnSpinNow;
  }

  public void OnPressedBtnConfirmMegabonus()
  {
    this._present.OnStartIncreaseChip(this._bonusChips[this._targetIndex - 1]);
    // Slides the view back to its starting offset of 150 units below.
    this.transform.DOLocalMove(this._firstPosition, 1f, false).SetId<Tweener>(this.gameObject.GetInstanceID());
  }

  public void OnPressedBtnClose()
  {
    // Hides the UiWindow found through FindParent rather than deactivating this view itself.
    this.transform.FindParent().GetComponent<UiWindow>().Hide();
  }

  private void OnPressedBtnSpinWheel()
  {
    // The group is disabled at once so that a second press can't send another request before the
    // spin index response arrives.
    this._group.interactable = false;
    this._group.blocksRaycasts = false;
    ServerManager.instance.SPIN_MEGA_BONUS_SPIN_REQ();
    UiLobby.aUpdateTextChipOrGemPreventOnce(true, false);
  }

  private void OnCompletedDataloadSpine()
  {
    this._btnClose.SetActive(false);
    // The wheel is reset to zero so that the target angle is measured from a known start.
    this._wheelTrans.localRotation = Quaternion.identity;
    this.SetBtnSpinNow(false);
    this.StartWheelAnimation();
  }

  public void OnReceive(TypeProtocol receiveType)
  {
    if (!receiveType.Equals((object) TypeProtocol.BONUS_MEGE_SPIN_INDEX_RES))
      return;
    this.SetSpinIndex();
    this.OnCompletedDataloadSpine();
  }

  private void StartMoveUpWheel()
  {
    this._group.alpha = 0.0f;
    this._group.DOFade(1f, 0.3f).SetId<Tweener>(this.gameObject.GetInstanceID());
    for (int index = 0; index < this._blockParent.childCount; ++index)
      this._blockParent.GetChild(index).GetComponent<UnityEngine.UI.Image>().color = this._blockColor;
    this.transform.localPosition = this._firstPosition;
    // The block release starts only after the 0.7-second slide-up finishes.
    this.transform.DOLocalMove(this._targetMovePosition, 0.7f, false).SetId<Tweener>(this.gameObject.GetInstanceID()).OnComplete<Tweener>(new TweenCallback(this.StartReleaseBlock));
  }

  private void StartReleaseBlock()
  {
    // The delay is reset on each call so the stagger doesn't keep growing across openings.
    this.blockReleaseTimeStartDelay = 0.07f;
    for (int index = 0; index < this._blockParent.childCount; ++index)
    {
      UnityEngine.UI.Image componentInChildren = this._blockParent.GetChild(index).GetComponent<UnityEngine.UI.Image>();
      // The delay is increased before each use. Block 0 starts at 0.12 s, block 1 at 0.17 s, and
      // block n at 0.07+0.05(n+1) s.
      componentInChildren.DOColor(UnityEngine.Color.clear, this.blockReleaseTime).SetId<Tweener>(this.gameObject.GetInstanceID()).SetDelay<Tweener>(this.blockReleaseTimeStartDelay += 0.05f);
    }
    // After the loop the field holds the last block's start delay, so the spin button turns on as
    // that last fade begins.
    DOVirtual.DelayedCall(this.blockReleaseTimeStartDelay, () =>
    {
      this.SetBtnSpinNow(true);
    }, true).SetId<Tween>(this.gameObject.GetInstanceID());
  }

  private void StartWheelAnimation()
  {
    this.SetTaretAngle();
    DOVirtual.DelayedCall(0.5f, () =>
    {
      // A short wind-up from 0.5 s to 0.75 s. StartRotateWheel resets the rotation at 0.8 s, so
      // this offset doesn't affect where the wheel lands.
      this._wheelTrans.DOLocalRotate(new Vector3(0.0f, 0.0f, 15f), 0.25f, RotateMode.WorldAxisAdd);
    }, true).SetId<Tween>(this.gameObject.GetInstanceID());
    DOVirtual.DelayedCall(0.5f, () =>
    {
      this._spinArrow.DOLocalRotate(new Vector3(0.0f, 0.0f, -10f), 0.25f, RotateMode.WorldAxisAdd);
    }, true).SetId<Tween>(this.gameObject.GetInstanceID());
    // With a target of 90, this is 10 * -360 + 90 = -3510 degrees. Since rotation starts from
    // identity, the wheel ends at 90 degrees.
    float totalAngle = (float) this._cycleCount * this._cycleDegree + this._targetAngleZ;
    DOVirtual.DelayedCall(0.8f, () =>
    {
      this.StartRotateWheel(totalAngle);
      this.StartCoroutine(this.StartLampAnimation());
    }, true).SetId<Tween>(this.gameObject.GetInstanceID());
  }

  private void StartRotateWheel(float totalAngle)
  {
    Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.WheelStart);
    this._wheelTrans.localRotation = Quaternion.identity;
    // The add mode applies the full multi-turn angle instead of taking the shortest path to it.
    this._wheelTrans.DOLocalRotate(new Vector3(0.0f, 0.0f, totalAngle), 6f, RotateMode.WorldAxisAdd).SetId<Tweener>(this.gameObject.GetInstanceID()).OnComplete<Tweener>(new TweenCallback(this.OnCompleteRotateWheel));
    this.StartCoroutine(this.StartSpinArrow());
  }

  private IEnumerator StartSpinArrow()
  {
    // Waits one frame before resetting the arrow, after the wind-up tween on it was started.
    yield return (object) null;
    this._spinArrow.localRotation = Quaternion.identity;
    // 56 yoyo loops of 0.1 s last 5.6 s. An even count returns the arrow to its start before the
    // reset below.
    this._spinArrow.DOLocalRotate(new Vector3(0.0f, 0.0f, 30f), 0.1f, RotateMode.WorldAxisAdd).SetId<Tweener>(this.gameObject.GetInstanceID()).SetLoops<Tweener>(56, LoopType.Yoyo).OnComplete<Tweener>(() =>
    {
      this._spinArrow.rotation = Quaternion.identity;
    });
  }

  private void OnCompleteRotateWheel()
  {
    this._textPrize.text = MoneyFormatter.ToString((double) this._bonusChips[this._targetIndex - 1]);
    for (int index = 0; index < this._blockParent.childCount; ++index)
    {
      // Child index i covers segment i+1, so every block except the winner's is dimmed to half
      // opacity.
      if (index + 1 != this._targetIndex)
      {
        this._blockParent.GetChild(index).GetComponent<UnityEngine.UI.Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
        this._blockParent.GetChild(index).gameObject.SetActive(true);
      }
    }
    DOVirtual.DelayedCall(1.5f, () =>
    {
      this._present.OnCompletWheelAnimation();
    }, true).SetId<Tween>(this.gameObject.GetInstanceID());
  }

  private IEnumerator StartLampAnimation()
  {
    yield return (object) new WaitForSeconds(1f);
    // Chases the light through each lamp in turn, twice over, for `time` seconds per lamp.
    for (int index1 = 0; index1 < 2; ++index1)
    {
      for (int index2 = 0; index2 < this._lampParent.childCount; ++index2)
      {
        this._lampParent.GetChild(index2).gameObject.SetActive(true);
        yield return (object) new WaitForSeconds(this.time);
        this._lampParent.GetChild(index2).gameObject.SetActive(false);
      }
    }
    yield return (object) new WaitForSeconds(0.95f);
    Singleton<SoundManager>.Instance.StopEffect(TypeEffect.WheelStart);
    yield return (object) new WaitForSeconds(0.05f);
    Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.WheelFinish);
    // Flashes all lamps 10 times, each cycle lasting 2 * lampTime seconds.
    for (int index = 0; index < 10; ++index)
    {
      this.EnAbleAllLamp();
      yield return (object) new WaitForSeconds(this.lampTime);
      this.DisableAllLamp();
      yield return (object) new WaitForSeconds(this.lampTime);
    }
  }

  private void EnAbleAllLamp()
  {
    for (int index = 0; index < this._lampParent.childCount; ++index)
      this.OnOffTarget(this._lampParent.GetChild(index).gameObject, true);
  }

  private void DisableAllLamp()
  {
    for (int index = 0; index < this._lampParent.childCount; ++index)
      this.OnOffTarget(this._lampParent.GetChild(index).gameObject, false);
  }

  private void OnOffTarget(GameObject target, bool isActive)
  {
    target.SetActive(isActive);
  }
}
