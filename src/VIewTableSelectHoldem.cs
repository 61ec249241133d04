/*
 * Stake selection view that shows the stakes and buy-in range as "min / max" text and snaps its
 * slider to the stake levels computed by TableSelectHoldemPre. Dragging calls CheckMovement and
 * holds the slider on the returned segment start. Plus/minus go to the presenter, which moves the
 * slider back through RefreshViewSlider.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class VIewTableSelectHoldem : MonoBehaviour, IViewStakes
{
    [Header("stakes")]
    [SerializeField]
    private Text _textStakes;

    [Header("buyin")]
    [SerializeField]
    private Text _textBuyinRange;

    [Header("buttons")]
    [SerializeField]
    private Slider _sliderRange;
    //Buttons
    [SerializeField]
    private UiButton _btnIncre;
    [SerializeField]
    private UiButton _btnDecre;
    [SerializeField]
    private UiButton _btnPlay;
    [SerializeField]
    private UiButton _btnGetChip;
    
    [SerializeField]
    private TableSelectHoldemPre _present;

    //Range
    private int _preRange;
    private float _preValue;

    private bool _isChangeFromButton;

    StringBuilder _builder = new StringBuilder();

    #region Unity Functions

    private void Awake()
    {
        _btnPlay.AddListener = OnPressedBtnPlay;
        _btnGetChip.AddListener = OnPressedBtnPlay;
        _btnIncre.AddListener = OnPressedBtnIncrease;
        _btnDecre.AddListener = OnPressedBtnDecrease;
        _sliderRange.onValueChanged.AddListener(OnValueChange);
        // Starts at the level 0 position; the presenter's Start later moves it to the default
        // level through RefreshViewSlider.
        _sliderRange.value = 0;
    }

    private void OnEnable()
    {
       
    }

 
    #endregion

    public void RefreshViewAll(string stakeMin, string stakeMax, string buyinMin, string buyinMax, Color color)
    {
        _builder.Append(stakeMin).Append(" / ").Append(stakeMax);
        _textStakes.text = _builder.ToString();
        // The builder is shared, so it is cleared after each text to keep the next one from
        // starting with the old contents.
        _builder.Remove(0, _builder.Length);

        _builder.Append(buyinMin).Append(" / ").Append(buyinMax);
        _textBuyinRange.text = _builder.ToString();
        _builder.Remove(0, _builder.Length);
        _textBuyinRange.color = color;

        if (color.Equals(Color.red))
        {
            _btnPlay.gameObject.SetActive(false);
            _btnGetChip.gameObject.SetActive(true);
        }
        else
        {
            _btnPlay.gameObject.SetActive(true);
            _btnGetChip.gameObject.SetActive(false);
        }
    }

    public void RefreshViewSlider(float value)
    {
        _isChangeFromButton = true;

        _sliderRange.value = value;

        _isChangeFromButton = false;
    }

    private void OnValueChange(float value)
    {
        if (_isChangeFromButton)
        {
            return;
        }

        float correction = _present.CheckMovement(value);

        // The snap and the sound happen only when the returned segment start differs from the last
        // one.
        if (_preValue != correction)
        {
            _sliderRange.value = correction;
            _preValue = correction;
            Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.Slider);
        }

        // Within the same segment the slider is pulled back to its start, so a drag from 0.48 to
        // 0.5 stays at 0.48.
        _sliderRange.value = _preValue;
    }

    private void OnPressedBtnPlay()
    {
        // Opens the buy-in window when play is shown, otherwise the store, following the colour
        // check in RefreshViewAll.
        if (_btnPlay.gameObject.activeInHierarchy.Equals(true))
        {
            Ui.ShowUi<UiWindow>(TypeUiPop.HOLDEM_TABLE_BUYIN);
        }
        else
        {
            Ui.ShowUi<UiWindow>(TypeUiPop.STORE_ALL);
        }            
    }

    private void OnPressedBtnIncrease()
    {
        _present.OnPressedBtnIncrease();
    }

    private void OnPressedBtnDecrease()
    {
        _present.OnPressedBtnDecrease();
    }
}
