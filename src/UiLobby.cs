using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar: the player's chips and gems, and the buttons that open play now, the table
/// select, my profile, the store, the menu and the emoticon panel.
/// </summary>
public class UiLobby : MonoBehaviour
{
    /// <summary>
    /// (preventChip, preventGem): the next chip or gem change from the server is not written to the
    /// bar, so the count-up of a reward that follows shows instead.
    /// </summary>
    public static Action<bool, bool> aUpdateTextChipOrGemPreventOnce;

    [SerializeField] Text _textChip;
    [SerializeField] Text _textGem;
    [SerializeField] UiButton _btnPlayNow;
    [SerializeField] UiButton _btnTableSelect;
    [SerializeField] UiButton _btnMyProfile;
    [SerializeField] UiButton _btnStore;
    [SerializeField] UiButton _btnMenu;
    [SerializeField] UiButton _btnEmoticon;

    bool _isPreventChip;
    bool _isPreventGem;

    private void Awake()
    {
        aUpdateTextChipOrGemPreventOnce = PreventUpdateOnce;

        _btnPlayNow.AddListener = OnPressedBtnPlayNow;
        _btnTableSelect.AddListener = OnPressedBtnTableSelect;
        _btnMyProfile.AddListener = OnPressedBtnMyProfile;
        _btnStore.AddListener = OnPressedBtnStore;
        _btnMenu.AddListener = OnPressedBtnMenu;
        _btnEmoticon.AddListener = OnPressedBtnEmoticon;
    }

    /// <summary>
    /// On arrival in the lobby: the last table's buy-in is cleared for the next table, and a kick
    /// after three time-outs or a tournament place from 3rd down is told once.
    /// </summary>
    private void Start()
    {
        if (GameData.CurrentScene != TypeScene.Lobby)
        {
            return;
        }
        GameData.IsBuyIn = false;
        GameData.IsBuyInComplted = false;
        GameData.CurrentSelectedTableBuyin = 0;

        if (GameData.TimeOutFoldCount == 3)
        {
            GameData.TimeOutFoldCount = 0;
            UiAlert.ShowUiAlert<UiWindow>(TypeSysAlert.AUTO_FOLD_THREE_COUNT.ToString(), null);
        }
        if (GameData.CurrentTournamentRank != (int)TournamentResult.NONE_OUT)
        {
            Ui.ShowUi<UiWindow>(TypeUiPop.TOURNAMENT_RESULT, GameData.CurrentTournamentRank.ToString());
            GameData.CurrentTournamentRank = (int)TournamentResult.NONE_OUT;
        }
    }

    private void OnEnable()
    {
        DataManager.instance.mMyInfo._eOnChangedChip += OnChangedChip;
        DataManager.instance.mMyInfo._eOnChangedGem += OnChangedGem;
        ChipAnimator._eOnCountChanged += OnCountChanged;

        UpdateTextChip(DataManager.instance.mMyInfo.Chip);
        UpdateTextGem(DataManager.instance.mMyInfo.Gem);
    }

    private void OnDisable()
    {
        DataManager.instance.mMyInfo._eOnChangedChip -= OnChangedChip;
        DataManager.instance.mMyInfo._eOnChangedGem -= OnChangedGem;
        ChipAnimator._eOnCountChanged -= OnCountChanged;
    }

    private void PreventUpdateOnce(bool isPreventChip, bool isPreventGem)
    {
        _isPreventChip |= isPreventChip;
        _isPreventGem |= isPreventGem;
    }

    private void OnChangedChip(ulong chip)
    {
        if (_isPreventChip)
        {
            _isPreventChip = false;
            return;
        }
        UpdateTextChip(chip);
    }

    private void OnChangedGem(ulong gem)
    {
        if (_isPreventGem)
        {
            _isPreventGem = false;
            return;
        }
        UpdateTextGem(gem);
    }

    private void OnCountChanged(ulong value, bool isChip)
    {
        if (isChip)
        {
            UpdateTextChip(value);
        }
        else
        {
            UpdateTextGem(value);
        }
    }

    private void UpdateTextChip(ulong chip)
    {
        string chipText = MoneyFormatter.ToStringComma(chip, true);
        _textChip.text = chipText != "$" ? chipText : "$0";
    }

    private void UpdateTextGem(ulong gem)
    {
        _textGem.text = MoneyFormatter.ToStringComma(gem, false);
    }

    /// <summary>
    /// The play-now window confirms; then the table scene loads and the server picks the table.
    /// </summary>
    private void OnPressedBtnPlayNow()
    {
        Ui.ShowUi<UiWindow>(TypeUiPop.PLAY_NOW, null, () =>
        {
            SceneLoader.Instance.LoadScene(TypeScene.Game, () =>
            {
                ServerManager.instance.PLAY_NOW_REQ();
            });
        });
    }

    private void OnPressedBtnTableSelect()
    {
        Ui.ShowUi<UiWindow>(TypeUiPop.HOLDEM_TABLE_SELECT);
    }

    private void OnPressedBtnMyProfile()
    {
        GameData.IsPressedMyInfor = true;
        Ui.ShowUi<UiWindow>(TypeUiPop.USERINFO_MINE);
    }

    private void OnPressedBtnStore()
    {
        Ui.ShowUi<UiWindow>(TypeUiPop.STORE_ALL);
    }

    private void OnPressedBtnMenu()
    {
        Ui.ShowUi<UiWindow>(TypeUiPop.MENU_OPTION);
    }

    private void OnPressedBtnEmoticon()
    {
        Ui.ShowUi<UiWindow>(TypeUiPop.EMOTICON_PANNEL);
    }
}
