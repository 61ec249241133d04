/*
 * A profile panel showing the user's gems, chips, name, level, experience bar, country and
 * picture. RefreshViewAll takes a USER_INFO and pushes each field into its text or image. The
 * picture and the country flag come either from data already loaded or from a DownloadTexture on
 * the same object, and downloaded images are applied in callbacks. While enabled the panel follows
 * username changes, and its buttons open the store, the country chooser and the name-change popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileView : MonoBehaviour
{
    //============================================================================================================
    // var.
    //============================================================================================================

    //------------------------------------------------------------------------------------------------------------
    // Exp
    //------------------------------------------------------------------------------------------------------------

    // components
    [Header("Text")]
    [SerializeField]
    private Text            _textExp            = null;
    [SerializeField]
    private Text            _textGem            = null;
    [SerializeField]
    private Text            _textChip           = null;
    [SerializeField]
    private Text            _textLevel          = null;
    [SerializeField]
    private Text            _textCountry        = null;
    [SerializeField]
    private Text            _textUsername       = null;
    [Header("Object")]
    [SerializeField]
    private Image           _spriteExp          = null;
    [SerializeField]
    private Image           _spriteCountry      = null;
    [SerializeField]
    private RawImage        _imageProfile       = null;
    [Header("Buttons")]
    [SerializeField]
    private UiButton        _btnChip            = null;
    [SerializeField]
    private UiButton        _btnGem             = null;
    [SerializeField]
    private UiButton        _btnCountry         = null;
    [SerializeField]
    private UiButton        _btnSetUsername     = null;

    // resources
    private DownloadTexture _downLoader         = null;

    // data
    private Vector3         _textCountryPositionOrigin      = new Vector3(-250f, 0f, 0f);
    private Vector3         _textCountryPositionAfter       = new Vector3(-300f, 0f, 0f);

    private const string    TITLE_COUNTRY                   = "CHOOSE COUNTRY";

    //============================================================================================================
    // func.
    //============================================================================================================

    //------------------------------------------------------------------------------------------------------------
    // init 
    //------------------------------------------------------------------------------------------------------------
    void Awake()
    {
        // The DownloadTexture must sit on this same GameObject; without it the picture and flag
        // downloads throw.
        _downLoader                     = GetComponent<DownloadTexture>();
        // Both the gem button and the chip button open the same store popup.
        _btnGem.AddListener             = OnPressedBtnStore;
        _btnChip.AddListener            = OnPressedBtnStore;
        _btnCountry.AddListener         = OnPressedBtnCountry;
        _btnSetUsername.AddListener     = OnPressedBtnSetUsername;
    }

    void OnEnable()
    {
        // The handler is attached only while the panel is enabled, so a hidden panel ignores
        // renames.
        DataManager.instance.mMyInfo._eOnChangedUsername += UpdateTextName;
    }

    void OnDisable()
    {
        DataManager.instance.mMyInfo._eOnChangedUsername -= UpdateTextName;
    }

    //------------------------------------------------------------------------------------------------------------
    // view control
    //------------------------------------------------------------------------------------------------------------

    //
    // load data update
    //
    public void RefreshViewAll(TaldaLor.Protocol.USER_INFO userInfor)
    {        
        if (_textUsername.text.Equals("Default"))
        {
            _textUsername.text = userInfor.name;
        }
        
        UpdateTextGem(userInfor.gem);
        UpdateTextChip(userInfor.chip);
        UpdateTextName(userInfor.name);
        UpdateTextLevel(userInfor.level);
        UpdateExpGuage(userInfor.level, userInfor.exp);
        UpdateCountry();

        // A texture already held on the info is applied at once. Otherwise the picture is fetched
        // from face_url and applied in the callback, and the previous texture stays visible until
        // then.
        if (userInfor.SpriteProfile != null)
        {
            UpdateTexture(userInfor.SpriteProfile);
        }
        else
        {
            _downLoader.DownLoadTextrue(userInfor.face_url, (Texture texture) =>
            {
                UpdateTexture(texture);
            });
        }
    }

    //
    // update view
    //
    private void UpdateTextName(string msg)
    {
        _textUsername.text = msg;
    }

    private void UpdateTextGem(ulong gem)
    {
        _textGem.text = MoneyFormatter.ToStringComma(gem, false);
    }

    private void UpdateTexture(Texture texture)
    {
        _imageProfile.texture = texture;
    }

    private void UpdateTextLevel(int level)
    {        
        _textLevel.text = "Level " + level.ToString();
    }

    private void UpdateTextChip(ulong chip)
    {
        string chipText = MoneyFormatter.ToStringComma(chip, true);
        // When the formatter returns only "$", "$0" is shown instead.
        _textChip.text = chipText != "$" ? chipText : "$0";
    }

    private void UpdateCountry()
    {
        string countryCode = DataManager.instance.mMyInfo.country_code;
        // The code "kr" and an empty code both show the choose prompt, hide the flag and move the
        // label back to its original position. A null code would throw on Equals.
        if (countryCode.Equals("kr") || countryCode.Equals(string.Empty))
        {
            _textCountry.text                   = ProfileView.TITLE_COUNTRY;
            _spriteCountry.gameObject.SetActive(false);
            _textCountry.transform.localPosition = _textCountryPositionOrigin;
        }
        else
        {
            // set from data
            CountryVO countryVo = DataDIc.GetCountry(countryCode);
            // The name appears at once. The flag sprite, the label shift and the copy of the
            // sprite stored on mMyInfo all wait for the download callback.
            _textCountry.text = countryVo.Name;

            _downLoader.DownLoadTextureCountry(countryVo.Code, (Sprite countrySprite) =>
            {
                _spriteCountry.sprite   = countrySprite;
                _spriteCountry.gameObject.SetActive(true);
                _textCountry.transform.localPosition = _textCountryPositionAfter;
                DataManager.instance.mMyInfo.spriteCountry = countrySprite;
            });
        }
    }

    private void UpdateExpGuage(int curLevel, ulong curExp)
    {
        // The text shows progress within the current level. For example, with a level start of
        // 1000, a next threshold of 3000 and 1500 exp, it reads 500 / 2000, after formatting. The
        // fill amount comes separately from DataManager.GetExp.
        ulong current                   = DataDIc.GetCurrentExp(curLevel);
        ulong next                      = DataDIc.GetNextExp(curLevel);
        float exp                       = DataManager.instance.GetExp(curLevel, curExp);
        _spriteExp.fillAmount           = exp;
        string curExpText               = MoneyFormatter.ToStringComma(curExp - current, true);
        _textExp.text                   = (curExpText != "$" ? curExpText : "$0") + " / " + MoneyFormatter.ToStringComma(next - current, true);
    }

    //
    // btn action
    //
    private void OnPressedBtnSetUsername()
    {
        Ui.ShowUi<UiWindow>(TypeUiPop.CHANGE_USER_NAME, null, null);
    }

    private void OnPressedBtnCountry()
    {
        // The country is redrawn in the popup's callback, so a new choice appears when the chooser
        // calls back.
        Ui.ShowUi<UiWindow>(TypeUiPop.COUNTRY_CHOOSE, null, () =>
        {
            UpdateCountry();
        });
    }

    private void OnPressedBtnStore()
    {
        Ui.ShowUi<UiWindow>(TypeUiPop.STORE_ALL, null, null);
    }
}
