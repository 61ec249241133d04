/*
 * Holds the buy-in amount picked for the chosen stake level and keeps the buy-in view in step with
 * it. On enable it reads the stake index from GameData, loads minimum, maximum and step from
 * DataDIc, starts at the midpoint, and subscribes to purchase completion so the affordability
 * colour is redone after chips are bought. The slider reaches it through CheckRange and the
 * plus/minus buttons through the two callbacks. Both paths move _currentMoney and
 * _currentRangeIndex together and push the amount back through RefreshViewAll.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableSelectBuyinPre : UiWindow
{
    //Range
    private double _buyinBb;
    private double _buyinMin;
    private double _buyinMax;

    private int _currentSelectedIndex;
    private int _currentRangeIndex;

    private double _currentMoney;

    [SerializeField]
    private Image _spriteIncre;
    [SerializeField]
    private Image _spriteDecre;

    [SerializeField]
    private GameObject _btnDIsableDecre;
    [SerializeField]
    private GameObject _btnDIsableIncre;

    [SerializeField]
    private VIewTableSelectBuyin _view;
    //Range
    private const int RANGE_MIN = 1;
    private const int RANGE_MAX = 13;

    private int divider;

    private void OnEnable()
    {
        //BuyinMin. BuyinMax.
        _currentSelectedIndex = GameData.CurrentSelectedTableStakes;

        this._buyinMin = DataDIc.GetBuyInMoney(_currentSelectedIndex).BuyinMin;
        this._buyinMax = DataDIc.GetBuyInMoney(_currentSelectedIndex).BuyinMax;
        this._buyinBb = DataDIc.GetBuyInMoney(_currentSelectedIndex).StakeMax;

        // Start at the midpoint. With minimum 1000, maximum 5000 and step 200 this is 3000, and
        // the range index below is (3000 - 1000) / 200 = 10.
        this._currentMoney = (_buyinMax + _buyinMin) / 2;
        divider = (int)((_buyinMax - _buyinMin) / _buyinBb);
        _currentRangeIndex = (int)((_currentMoney - _buyinMin) / _buyinBb);

        GameData.CurrentSelectedTableBuyin = (ulong)_currentMoney;
        this.RefreshBuyinRange();

        StoreManager._eOnCompletePurchase += RefreshBuyinRange;
    }

    private void OnDisable()
    {
      StoreManager._eOnCompletePurchase -= RefreshBuyinRange;
    }

    public int CheckRange(float value)
    {
      // Number of whole steps in the range, e.g. (5000 - 1000) / 200 = 20. It is also set in
      // OnEnable, so the buttons divide by the value for the current stakes.
      divider = (int)((_buyinMax - _buyinMin) / _buyinBb);

      // The 0 to 1 slider value is truncated to a whole step, so 0.37 with 20 steps gives block 7
      // and 1000 + 7 * 200 = 2400, while value 1 gives the maximum.
      int currentBlock = (int)(value * divider);

      _currentMoney = _buyinMin + (currentBlock * _buyinBb);

        
        _currentRangeIndex = currentBlock;
        this.RefreshBuyinRange();

        return currentBlock;
    }

    public void OnCallbackBtnIncrease()
    {
        // Moves only when a full step still fits; otherwise the amount stays, but the buttons and
        // view are still refreshed.
        if ((_currentMoney + _buyinBb) <= _buyinMax)
        {
            _currentRangeIndex++;
            _currentMoney = _currentMoney + _buyinBb;
        }

        BtnCommon();
    }

    public void OnCallbackBtnDecrease()
    {
        if ((_currentMoney - _buyinBb) >= _buyinMin)
        {
            _currentRangeIndex--;
            _currentMoney = _currentMoney - _buyinBb;
        }

        BtnCommon();
    }

    private void BtnCommon()
    {
        //DisableButton
        this.SetDisableButtons();

        this.RefreshBuyinRange();
        // The slider position is the step index over the step count, e.g. 10 / 20 = 0.5.
        // RefreshViewSlider sets a flag so this does not loop back into CheckRange.
        this._view.RefreshViewSlider(_currentRangeIndex / (float)divider);
    }

    private void RefreshBuyinRange()
    {
        // Red marks an amount larger than the player's chips, and the view reads this colour to
        // swap the buy-in button for the get-chip button.
        Color color = (_currentMoney > DataManager.instance.mMyInfo.Chip) ? Color.red : Color.white;

        _view.RefreshViewAll((ulong)_currentMoney, color);
    }

    private void SetDisableButtons()
    {
        if (_currentMoney <= _buyinMin)
        {
            SetDisableButtons(true, false);
        }
        else if (_currentMoney >= _buyinMax)
        {
            SetDisableButtons(false, true);
        }
        else
        {
            SetDisableButtons(false, false);
        }
    }

    /// <summary>
    /// A true flag shows that side's disabling overlay and fades its arrow sprite to 30% opacity.
    /// </summary>
    public void SetDisableButtons(bool isActiveDecre, bool isActiveIncre)
    {
        _btnDIsableDecre.SetActive(isActiveDecre);
        _btnDIsableIncre.SetActive(isActiveIncre);

        _spriteDecre.color = (isActiveDecre == false) ? Color.white : new Color(1, 1, 1, 0.3f);
        _spriteIncre.color = (isActiveIncre == false) ? Color.white : new Color(1, 1, 1, 0.3f);
    }

    public double GetSelectedBuyin
    {
        get
        {
            return _currentMoney;
        }
    }
}
