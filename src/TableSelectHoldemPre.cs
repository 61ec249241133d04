/*
 * Chooses a table stake level from 0 to 12 and shows its stakes and buy-in range through an
 * IViewStakes taken from the view transform. Start picks a default level from the player's chips,
 * and later enables repeat that because Start runs once. Slider drags go through CheckMovement,
 * which snaps to a segment of _rangeArray, and plus/minus go through the button handlers. Every
 * path ends in RefreshStakes, which also stores the level in GameData.CurrentSelectedTableStakes
 * for the buy-in window to read.
 */
using UnityEngine;
using UnityEngine.UI;


// Present. 프리젠터를 조정하는 클래스
public class TableSelectHoldemPre : UiWindow
{
    //Range
    private int _preIndex;
    private int _currentIndex;

    private double _stakeMin;
    private double _stakeMax;
    private double _buyinMin;
    private double _buyinMax;

    //Button
    [SerializeField]
    private Transform view;
    [SerializeField]
    private GameObject _btnDIsableIncre;
    [SerializeField]
    private GameObject _btnDIsableDecre;
    [SerializeField]
    private Image _spriteIncre;
    [SerializeField]
    private Image _spriteDecre;

    //Range
    private const int RANGE_MIN = 0;
    private const int RANGE_MAX = 12;

    /// <summary>
    /// Fourteen slider positions 0.08 apart, where entry i is where level i begins, so level 12
    /// sits at 0.96.
    /// </summary>
    private float[] _rangeArray = {0, 0.08f, 0.16f, 0.24f, 0.32f, 0.4f, 0.48f, 0.56f, 0.64f, 0.72f, 0.8f, 0.88f, 0.96f, 1};

    private IViewStakes _view;

    bool _isFirstLoad = true;
    #region Unity Functions

    private void Awake()
    {
        _view = view.GetComponent(typeof(IViewStakes)) as IViewStakes;
    }

    private void OnEnable()
    {
        StoreManager._eOnCompletePurchase += RefreshViewFromPurchase;

        this._btnDIsableIncre.SetActive(false);
        this._btnDIsableDecre.SetActive(false);

        this._stakeMin = 0;
        this._stakeMax = 0;
        this._buyinMin = 0;
        this._buyinMax = 0;
        //View에서 Buyin Range를 초기화 해줬으므로 슬라이드 값은 초기화 하지 않는다.
        if (!_isFirstLoad)
        {
            // On the first enable Start does this work, since Start runs after OnEnable;
            // re-enabling recomputes the default from the current chip count.
            _currentIndex = CheckDefaultTable();
            _preIndex = _currentIndex - 1;

            BtnCommon();
        }
    }

    private void Start()
    {
        _currentIndex = CheckDefaultTable();
        _preIndex = _currentIndex - 1;

        BtnCommon();

        _isFirstLoad = false;
    }

    private void OnDisable()
    {
        StoreManager._eOnCompletePurchase -= RefreshViewFromPurchase;
    }

    #endregion

    private void RefreshViewFromPurchase()
    {
        RefreshStakes();
    }

    private int CheckDefaultTable()
    {
      int checkedIndex = GetMaxIndex();
      return (checkedIndex > -1) ? checkedIndex : 0;
    }

    private int GetMaxIndex()
    {
        ulong myChip = DataManager.instance.mMyInfo.chip;
        int returnIndex = 0;

        // Scans levels in order and stops at the first whose minimum buy-in exceeds the chips. If
        // levels 0 to 4 are affordable, returnIndex is 4 and the method returns 3; if none or only
        // level 0 is affordable, it returns -1 and CheckDefaultTable turns that into 0.
        for (int i = 0; i < _rangeArray.Length - 1; i++)
        {
            if (myChip >= DataDIc.GetBuyInMoney(i).BuyinMin)
            {
                returnIndex = i;
            }
            else
            {
              break;
            }
        }      

        return returnIndex - 1;
    }

    public float CheckMovement(float value)
    {
        float correctionValue = 0;

        // A value on a boundary matches two segments and the later one wins: 0.16 gives level 2,
        // 0.5 gives level 6 with correction 0.48, and 1 gives level 12 with correction 0.96.
        for (int i = 0; i < _rangeArray.Length - 1; i++)
        {
            if (value >= _rangeArray[i] && value <= _rangeArray[i+1])
            {
                _currentIndex = i;
                correctionValue = _rangeArray[i];
            }
        }
        RefreshStakes();
        return correctionValue;
    }

    public void OnPressedBtnIncrease()
    {
        _currentIndex = (_currentIndex + 1 <= RANGE_MAX) ? _currentIndex + 1 : RANGE_MAX;
        BtnCommon();
    }

    public void OnPressedBtnDecrease()
    {
        _currentIndex = (_currentIndex - 1 >= 0) ? _currentIndex - 1 : 0;
        BtnCommon();
    }

    private void BtnCommon()
    {
        RefreshStakes();
        _view.RefreshViewSlider(_rangeArray[_currentIndex]);
    }

    private void RefreshStakes()
    {
        CheckDisableButtons();
        _preIndex = _currentIndex;

        _stakeMin = DataDIc.GetBuyInMoney(_currentIndex).StakeMin;
        _stakeMax = DataDIc.GetBuyInMoney(_currentIndex).StakeMax;
        _buyinMin = DataDIc.GetBuyInMoney(_currentIndex).BuyinMin;
        _buyinMax = DataDIc.GetBuyInMoney(_currentIndex).BuyinMax;
        // Red when the level's minimum buy-in exceeds the chips, which makes the view offer the
        // store instead of play.
        Color color = (_buyinMin > DataManager.instance.mMyInfo.Chip) ? Color.red : Color.white;

        _view.RefreshViewAll(MoneyFormatter.ToString(_stakeMin), MoneyFormatter.ToString(_stakeMax), MoneyFormatter.ToString(_buyinMin), MoneyFormatter.ToString(_buyinMax), color);

        GameData.CurrentSelectedTableStakes = _currentIndex;
    }

    private void CheckDisableButtons()
    {
        // Decrease is disabled at level 0 and increase at RANGE_MAX.
        SetDisableButtons((_currentIndex > 0) ? false : true, (_currentIndex < RANGE_MAX) ? false : true);
    }

    private void SetDisableButtons(bool isActiveDecre, bool isActiveIncre)
    {
        _btnDIsableDecre.SetActive(isActiveDecre);
        _btnDIsableIncre.SetActive(isActiveIncre);

        _spriteDecre.color = (isActiveDecre == false) ? Color.white : new Color(1, 1, 1, 0.3f);
        _spriteIncre.color = (isActiveIncre == false) ? Color.white : new Color(1, 1, 1, 0.3f);
    }
}
