/*
 * Raise panel. On enable it reads the big blind, pot, call amount and own table stack, derives the
 * minimum raise and a slider step count, and labels the slider ticks. The pot, half, increase and
 * decrease buttons set the raise exactly and move the slider under the _isPressedBtn guard, while
 * dragging the slider snaps the raise to big-blind steps above the minimum. Reaching the right end
 * switches to all-in, and the listener from AddListener is told to recolor the raise button on
 * enable, on disable and on all-in changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewRaise : MonoBehaviour {
    [Header("buttons")]
    [SerializeField]
    UiButton _btnBetPot = null;
    [SerializeField]
    UiButton _btnBetHalf = null;
    [SerializeField]
    UiButton _btnBetInc = null;
    [SerializeField]
    UiButton _btnBetDec = null;

    [Header("slider")]
    [SerializeField]
    Image _sliderBg = null;
    [SerializeField]
    Slider _sliderBetMoney = null;
    [SerializeField]
    GameObject _sliderHandle = null;
    [SerializeField]
    Text _textSelectBetMoney = null;

    [Header("text")]
    [SerializeField]
    Text _textPot = null;
    [SerializeField]
    Text _textRaiseTo = null;
    [SerializeField]
    Text _textBigblind = null;
    [SerializeField]
    Text _textOne = null;
    [SerializeField]
    Text _textTwo = null;
    [SerializeField]
    Text _textThree = null;
    [SerializeField]
    Text _textFour = null;
    [SerializeField]
    Text _textFive = null;

    [Header("etc")]
    [SerializeField]
    GameObject _objAllin = null;
    [SerializeField]
    GameObject _objAllinEffect = null;

    /// <summary>
    /// Must be set through AddListener before the object is first enabled, since OnEnable and
    /// OnDisable invoke it.
    /// </summary>
    private System.Action<bool, bool> _aRaiseBtnColorChanger;

    private ulong _moneyBb;
    private ulong _moneyPot;
    private ulong _moneyCall;
    private ulong _moneyHalf;
    private ulong _moneyAllin;
    private ulong _moneyRaise;
    private ulong _currentMoney;

    private ulong _amountMoney;

    int divider;
    int divideRange;
    bool isAllin;
    bool _isPressedBtn;

    /* Getter & Setter */
    public bool IsAllIn { get { return isAllin; } }
    /// <summary>
    /// Reading this while all-in overwrites _currentMoney with the whole stack, so a slider-stepped
    /// amount written after SetToAllIn never reaches a caller.
    /// </summary>
    public ulong GetRaiseMoney {
        get {
            if (IsAllIn) {
                _currentMoney = _moneyAllin;
            }
            return _currentMoney;
        }
        set {
            _currentMoney = value;
        }
    }

    private void Awake() {
        _btnBetPot.AddListener = OnPressedBtnPot;
        _btnBetHalf.AddListener = OnPressedBtnHalf;
        _btnBetInc.AddListener = OnPressedBtnIncrease;
        _btnBetDec.AddListener = OnPressedBtnDecrease;
        _sliderBetMoney.onValueChanged.AddListener(OnValueChangedBetSlider);
        
    }

    public void AddListener(System.Action<bool, bool> onChangeListener) {
        _aRaiseBtnColorChanger = onChangeListener;
    }

    private void OnEnable() {
        _moneyBb = DataManager.instance.mMyGameInfo.bb_chip;
        _moneyPot = GameData.CurrentPot;
        // An empty pot falls back to one big blind, so the pot and half buttons still give a
        // nonzero amount.
        _moneyPot = _moneyPot != 0 ? _moneyPot : _moneyBb;
        _moneyHalf = (ulong)(_moneyPot * 0.5f);
        _moneyAllin = DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip;
        ulong _callMoney = DataManager.instance.mMyGameInfo.call_chip - DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].current_bet_chip;
        ulong _raiseSpace = _callMoney + _callMoney;
        _moneyCall = _callMoney;
        // Example: big blind 100, call_chip 300, own current bet 100 and stack 5000 give a call of
        // 200 and a minimum raise of 400, twice the call. With nothing to call the minimum is one
        // big blind; the stack caps both.
        _moneyRaise = _callMoney != 0 ? _raiseSpace : _moneyBb;
        _moneyRaise = _moneyRaise <= _moneyAllin ? _moneyRaise : _moneyAllin;
        _currentMoney = _moneyRaise;
        _amountMoney = (_moneyAllin - _raiseSpace) / 20;
        _textPot.text = _moneyPot.ToString();
        _textBigblind.text = _moneyBb.ToString();
        // Number of big-blind steps between the minimum raise and the stack; with the numbers
        // above, (5000 - 400) / 100 = 46.
        divider = (int)((_moneyAllin - _moneyRaise) / _moneyBb);
        SetSliderText();
        _aRaiseBtnColorChanger(true, false);
    }

    private void OnDisable() {
        _aRaiseBtnColorChanger(false, false);
    }

    private void SetSliderValueFromBetMoney() {
        float value = (float)_currentMoney / (float)_moneyAllin;
        _sliderBetMoney.value = value;
        Debug.Log(" @@@  SetSliderValueFromBetMoney - value : " + value + " // currentMoney : " + _currentMoney + " // divider : " + divider);
    }

    /// <summary>
    /// 슬라이드 바 상단에 있는 배팅 금액 텍스트 세팅
    /// </summary>
    private void SetSliderText() {
        _textOne.text = MoneyFormatter.ToString(_moneyRaise);
        // Tick labels are the minimum raise plus divider*bb*5/20, *10/20 and *18/20. The int casts
        // can overflow with large stacks.
        _textTwo.text = MoneyFormatter.ToString((int)_moneyRaise + divider * (int)_moneyBb * 5 / 20);
        _textThree.text = MoneyFormatter.ToString((int)_moneyRaise + divider * (int)_moneyBb * 10 / 20);
        _textFour.text = MoneyFormatter.ToString((int)_moneyRaise + divider * (int)_moneyBb * 18 / 20);
        _textFive.text = MoneyFormatter.ToString(_moneyAllin);
        _textRaiseTo.text = MoneyFormatter.ToString(_currentMoney);
        // Leaves the slider at its left end, matching the minimum raise stored in _currentMoney.
        _sliderBetMoney.value = 0f;
    }

    private void OnPressedBtnPot() {
        _isPressedBtn = true;
        CheckPotChip();
        UpdateTextMoney(_currentMoney);
        SetSliderValueFromBetMoney();
        CheckAllInUi(_sliderBetMoney.value);
        _isPressedBtn = false;
    }

    private void CheckPotChip() {
        // When facing a bet, the pot button adds the pot to the minimum raise; otherwise it bets
        // the pot. The stack caps both.
        _currentMoney = _moneyCall != 0 ? _moneyRaise + _moneyPot : _moneyPot;
        _currentMoney = _currentMoney <= _moneyAllin ? _currentMoney : _moneyAllin;
    }

    private void OnPressedBtnHalf() {
        _isPressedBtn = true;
        CheckHalfChip();
        UpdateTextMoney(_currentMoney);
        SetSliderValueFromBetMoney();
        CheckAllInUi(_sliderBetMoney.value);
        _isPressedBtn = false;
    }

    private void CheckHalfChip() {
        _currentMoney = _moneyCall != 0 ? _moneyRaise + _moneyHalf : _moneyHalf;
        _currentMoney = _currentMoney <= _moneyAllin ? _currentMoney : _moneyAllin;
    }

    private void OnPressedBtnIncrease() {
        _isPressedBtn = true;
        _currentMoney = (_currentMoney + _moneyBb) <= _moneyAllin ? (_currentMoney + _moneyBb) : _moneyAllin;
        UpdateTextMoney(_currentMoney);
        SetSliderValueFromBetMoney();
        CheckAllInUi(_sliderBetMoney.value);
        _isPressedBtn = false;
    }

    private void OnPressedBtnDecrease() {
        _isPressedBtn = true;
        // Never goes below the minimum raise: from 450 with big blind 100 it drops to 400, not
        // 350.
        _currentMoney = (_currentMoney >= _moneyRaise + _moneyBb) ? (_currentMoney - _moneyBb) : _moneyRaise;
        UpdateTextMoney(_currentMoney);
        SetSliderValueFromBetMoney();
        CheckAllInUi(_sliderBetMoney.value);
        _isPressedBtn = false;
    }

    private void OnValueChangedBetSlider(float value) {
        // Button handlers set the slider themselves; this guard keeps that change from replacing
        // their exact amount with a big-blind step.
        if (_isPressedBtn) return;
        CheckAllInUi(value);
        CalculatRangeFromSliderValue(value);
        // Example with 46 steps: slider 0.5 gives (int)23.0 = 23 steps, so 23 * 100 + 400 = 2700.
        _currentMoney = ((ulong)divideRange * _moneyBb) + _moneyRaise;
        UpdateTextMoney(_currentMoney);
        Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.Slider);
    }

    private void CheckAllInUi(float value) {
        // The top 1% of the slider counts as all-in, so a drag need not hit the exact end.
        if (value >= 0.99f) {
            SetToAllIn();
        } else {
            SetToNormal();
        }
    }

    private void SetToAllIn() {
        isAllin = true;
        _objAllin.SetActive(true);
        _aRaiseBtnColorChanger(false, true);
        _sliderBg.color = new Color(0, 0.56f, 1.0f, 1.0f);
        // isAllin is set first so the label reads ALL-IN; this call also stores the stack as the
        // raise.
        UpdateTextMoney(_moneyAllin);
        _objAllinEffect.SetActive(true);
    }

    private void SetToNormal() {
        // Acts only when leaving all-in, so repeated calls do not re-fire the color listener.
        if (isAllin) {
            isAllin = false;
            _objAllin.SetActive(false);
            _objAllinEffect.SetActive(false);
            _aRaiseBtnColorChanger(true, false);
            _sliderBg.color = new Color(0.55f, 1f, 0f, 1f);
        }
    }

    private void CalculatRangeFromSliderValue(float value) {
        divideRange = (int)((float)value * divider);
        // A computed count of 1 also becomes 0: value 0.03 gives (int)1.38 = 1, and 1 - 1 is not
        // above 0, so the first step above the minimum is skipped.
        divideRange = ((divideRange - 1) > 0) ? divideRange : 0;
    }

    private void UpdateTextMoney(ulong value) {
        GetRaiseMoney = value;
        _textRaiseTo.text = MoneyFormatter.ToString(value);
        if (!isAllin) {
            _textSelectBetMoney.text = MoneyFormatter.ToString(value);
            _textSelectBetMoney.color = Color.black;
        } else {
            _textSelectBetMoney.text = "ALL-IN";
            _textSelectBetMoney.color = Color.white;
        }
    }
}
