/*
 * Buy-in window view that shows the chosen amount, a slider and plus/minus buttons, and forwards
 * input to TableSelectBuyinPre, which sends results back through RefreshViewAll and
 * RefreshViewSlider. Confirming from the lobby loads the game scene and then requests a table;
 * inside a game it sends a buy-in. An unaffordable amount opens the store instead. In the game
 * scene the window also starts a 60 second tween that exits to the lobby, and that tween is killed
 * by instance id when the window is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VIewTableSelectBuyin : MonoBehaviour, IViewBuyin
{
    [Header("Buttons")]
    [SerializeField]
    private UiButton _btnBack;
    [SerializeField]
    private UiButton _btnClose;
    [SerializeField]
    private UiButton _btnIncre;
    [SerializeField]
    private UiButton _btnDecre;
    [SerializeField]
    private UiButton _btnBuyIn;
    [SerializeField]
    private UiButton _btnGetChip;

    [Header("Etc")]
    [SerializeField]
    private Text _textBuyin;
    [SerializeField]
    private Slider _sliderRange;
    [SerializeField]
    private Toggle _toggleAutoRebuy;
    [SerializeField]
    private Toggle _toggleAutoTopOff;

    [SerializeField]
    private TableSelectBuyinPre _present;
    //Range
    private int _preRange;
    private float _preValue;

    private bool _isPressedBtn;


    #region Unity Functions

    private void Awake()
    {
        this._btnBack.AddListener = OnPressedBtnBack;
        this._btnIncre.AddListener = OnPressedBtnIncrease;
        this._btnDecre.AddListener = OnPressedBtnDecrease;
        this._btnBuyIn.AddListener = OnPressedBtnBuyin;
        // Both buttons share one handler, which tells them apart by which one RefreshViewAll left
        // active.
        this._btnGetChip.AddListener = OnPressedBtnBuyin;
        this._btnClose.AddListener = OnPressedBtnClose;

        _sliderRange.onValueChanged.AddListener(OnValueChange);
    }

    private void OnEnable()
    {
        if (SceneLoader.Instance.CurrentSene().Equals(TypeScene.Lobby))
        {
            _btnBack.gameObject.SetActive(true);
        }
        else
        {
            _btnBack.gameObject.SetActive(false);
        }

        // Resets the slider to the middle on every open. If the value changes, Slider raises
        // onValueChanged and the presenter recomputes the amount.
        _sliderRange.value = 0.5f;

        CheckTimeLimit();
    }

    private void OnDisable()
    {
        int key = this.gameObject.GetInstanceID();
        if(DG.Tweening.DOTween.IsTweening(key))
        {
            DG.Tweening.DOTween.Kill(key);
        }
    }

    #endregion

    public void RefreshViewAll(ulong money, Color color)
    {
        _textBuyin.text = MoneyFormatter.ToStringComma(money);
        _textBuyin.color = color;

        if (color.Equals(Color.red))
        {
            _btnBuyIn.gameObject.SetActive(false);
            _btnGetChip.gameObject.SetActive(true);
        }
        else
        {
            _btnBuyIn.gameObject.SetActive(true);
            _btnGetChip.gameObject.SetActive(false);
        }
    }

    public void RefreshViewSlider(float value)
    {
        // The flag makes OnValueChange ignore this programmatic change, so button steps are not
        // rounded again by CheckRange.
        _isPressedBtn = true;

        _sliderRange.value = value;

        _isPressedBtn = false;
    }

    private void CheckTimeLimit()
    {
        if (GameData.CurrentScene == TypeScene.Game)
        {
            // After 60 seconds the player leaves the game for the lobby, unless a store window is
            // open at that moment.
            DG.Tweening.DOVirtual.DelayedCall(60.0f, () =>
            {
                if (Ui.IsActive<UiWindow>(global::TypeUiPop.STORE_ALL) >= 1 || Ui.IsActive<UiWindow>(global::TypeUiPop.STORE_SPECIAL_OFFER) >= 1)
                {
                    return;
                }

                ServerManager.instance.EXIT_GAME_REQ(() =>
                {
                    SceneLoader.Instance.LoadScene(TypeScene.Lobby);
                });
            }).SetId(this.gameObject.GetInstanceID());
        }
    }

    private void OnValueChange(float value)
    {
        if (_isPressedBtn)
        {
            return;
        }

        int currentRange = _present.CheckRange(value);
        // The ends are matched within 0.01 rather than exactly, so near-edge slider positions
        // already dim the matching button.
        _present.SetDisableButtons(value <= 0.01f ? true : false, value >= 0.99f ? true : false);
        Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.Slider);
    }

    private void OnPressedBtnBuyin()
    {
        //Set Check Button
        GameData.IsAutoRebuy = _toggleAutoRebuy.isOn ? 1 : 0;
        GameData.IsAutoTopOff = _toggleAutoTopOff.isOn ? 1 : 0;

        //Get chip
        if (_btnBuyIn.gameObject.activeInHierarchy.Equals(true))
        {
            GameData.CurrentSelectedTableBuyin = (ulong)_present.GetSelectedBuyin;
           
            SendReq();
        }
        else
        {
            Ui.ShowUi<UiWindow>(TypeUiPop.STORE_ALL);
        }
    }

    private void SendReq()
    {
        if (GameData.CurrentScene == TypeScene.Lobby)
        {
            // The scene is marked as Game before loading, and the table request is sent only from
            // the load callback once the game scene is in place.
            GameData.CurrentScene = TypeScene.Game;
            SceneLoader.Instance.LoadScene(TypeScene.Game, () =>
            {
                ServerManager.instance.SELECT_TABLE_REQ();
            });
        }
        else if (GameData.CurrentScene == TypeScene.Game)
        {
            ServerManager.instance.BUY_IN_REQ(() =>
            {
                // The window closes only after the server answers the buy-in request.
                this.gameObject.SetActive(false);
            });
        }
    }

    private void OnPressedBtnIncrease()
    {
        _present.OnCallbackBtnIncrease();
    }

    private void OnPressedBtnDecrease()
    {
        _present.OnCallbackBtnDecrease();
    }

    private void OnPressedBtnClose()
    {        
        if (GameData.CurrentScene == TypeScene.Lobby)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            // In a game, closing means leaving the table: the exit request runs first and the
            // lobby loads in its callback.
            ServerManager.instance.EXIT_GAME_REQ(() =>
            {
                SceneLoader.Instance.LoadScene(TypeScene.Lobby);
            });
        }
    }

    private void OnPressedBtnBack()
    {
        this.gameObject.SetActive(false);
    }
}
