using UnityEngine;
using UnityEngine.UI;
using TaldaLor.Protocol;

public class ProfileViewOther : MonoBehaviour {

	[Header("Information")]
	[SerializeField]
	private Text _textExp;

	[SerializeField]
	private Text _textGem;

	[SerializeField]
	private Text _textChip;

	[SerializeField]
	private Text _textLevel;

	[SerializeField]
	private Text _textCountry;

	[SerializeField]
	private Text _textUsername;

	[SerializeField]
	private Image _spriteCountry;

	[SerializeField]
	private Image _spriteExp;

	[SerializeField]
	private RawImage _imageProfile;

	[SerializeField]
	private UiButton _btnFriendAdd;

	[SerializeField]
	private UiButton _btnFriendRemove;

	[SerializeField]
	private GameObject _btnFriendWait;

	private const string TITLE_COUNTRY = "CHOOSE COUNTRY";

	DownloadTexture _downLoader;

	FriendVO _friendVo;

	USER_INFO _userInfor;

	void Awake() {
		_downLoader = GetComponent<DownloadTexture>();
		_btnFriendAdd.AddListener = OnPressedBtnAdd;
		_btnFriendRemove.AddListener = OnPressedBtnRemove;
	}   

	/// <summary>
	/// userInfor and its country_code must be non-null, since both are dereferenced below.
	/// </summary>
	public void RefreshViewAll(USER_INFO userInfor, FriendVO friendVo) {

		_friendVo = friendVo;
		_userInfor = userInfor;

		UpdateTextGem(_userInfor.gem);
		UpdateTextChip(_userInfor.chip);
		UpdateTextName(_userInfor.name);
		UpdateTextLevel(_userInfor.level);
		UpdateExpGuage(_userInfor.level, userInfor.exp);
		UpdateTextCountry(_userInfor.country_code);

        
		// Textures are cached by uid, so a profile is downloaded only once and then stored in the
		// cache.
		Texture curTexture = Singleton<SpriteManager>.Instance.GetUserProfile(userInfor.uid);

		if(curTexture != null ) {
			UpdateProfile(curTexture);
		} else {
			_downLoader.DownLoadTextrue(userInfor.face_url, (Texture texture) => {
				if(_userInfor.uid == userInfor.uid) {
					UpdateProfile(texture);
				}
				Singleton<SpriteManager>.Instance.SetUserProfile(userInfor.uid, texture);
			});
		}


		FriendCheck();
	}

   	/// <summary>
	/// Updates the name of the text.
	/// </summary>
	/// <param name="msg">Message.</param>
	private void UpdateTextName(string msg) {
		_textUsername.text = msg;
	}

	/// <summary>
	/// Updates the text gem.
	/// </summary>
	/// <param name="gem">Gem.</param>
	private void UpdateTextGem(ulong gem) {
		_textGem.text = MoneyFormatter.ToStringComma(gem);
	}

	/// <summary>
	/// Updates the text level.
	/// </summary>
	/// <param name="level">Level.</param>
	private void UpdateTextLevel(int level) {
		_textLevel.text = "Level "+ level.ToString();
	}

	/// <summary>
	/// Updates the profile.
	/// </summary>
	/// <param name="texture">Texture.</param>
	private void UpdateProfile(Texture texture) {
		_imageProfile.texture = texture;
	}

	/// <summary>
	/// Updates the text chip.
	/// </summary>
	/// <param name="chip">Chip.</param>
	private void UpdateTextChip(ulong chip) {
		string curChip = MoneyFormatter.ToStringComma(chip, true);
		// When the formatted result is only "$", "$0" is shown instead.
		_textChip.text = curChip.Equals("$") ? "$0" : curChip;
	}


	/// <summary>
	/// Updates the exp guage.
	/// </summary>
	/// <param name="curLevel">Current level.</param>
	/// <param name="curExp">Current exp.</param>
	private void UpdateExpGuage(int curLevel, ulong curExp) {
		// The text counts from the level's base exp: base 1000, next 3000 and exp 1500 read 500 /
		// 2000. exp below the base would wrap the ulong subtraction.
		ulong curOriginExp = DataDIc.GetCurrentExp(curLevel);
		ulong curNextExp   = DataDIc.GetNextExp(curLevel);
		
		// The fill comes from GetExp, not from the two values shown in the text.
		float curGuage = DataManager.instance.GetExp(curLevel, curExp);
		_spriteExp.fillAmount = curGuage;

		string curExpAmount = MoneyFormatter.ToStringComma(curExp - curOriginExp, true);
		_textExp.text = (curExpAmount.Equals("$") ? "$0" : curExpAmount) + " / " + MoneyFormatter.ToStringComma(curNextExp - curOriginExp, true);
	}

	/// <summary>
	/// Updates the text country.
	/// </summary>
	/// <param name="countryCode">Country code.</param>
	private void UpdateTextCountry(string countryCode) {

		// "kr" shows "No country" with flag_default; any other code uses the dictionary's name and
		// code.
		string countrySpriteName = "flag_default";

		if(countryCode.Equals("kr")) {
			_textCountry.text = "No country";
		} else {

			var curCountryVo = DataDIc.GetCountry(countryCode);
			_textCountry.text = curCountryVo.Name;
			countrySpriteName = curCountryVo.Code;
		}

		_downLoader.DownLoadTextureCountry(countrySpriteName, (Sprite spriteCountry) => {
			_spriteCountry.sprite = spriteCountry;
		});
	}

	/// <summary>
	/// Friends the check.
	/// </summary>
	private void FriendCheck() {
		// State 0 shows the wait marker, 1 the remove button, and any other value the add button.
		if(DataManager.instance.mFriendState == 0 ) {
			SetFriendBtns(false, false, true);
		} else if(DataManager.instance.mFriendState == 1 ) {
			SetFriendBtns(false, true, false);
		} else {
			SetFriendBtns(true, false, false);
		}
	}

	/// <summary>
	/// Sets the friend buttons.
	/// </summary>
	/// <param name="isAdd">If set to <c>true</c> is add.</param>
	/// <param name="isRemove">If set to <c>true</c> is remove.</param>
	/// <param name="isWait">If set to <c>true</c> is wait.</param>
	private void SetFriendBtns(bool isAdd, bool isRemove, bool isWait = false) {
		_btnFriendAdd.gameObject.SetActive(isAdd);
		_btnFriendRemove.gameObject.SetActive(isRemove);
		_btnFriendWait.SetActive(isWait);
	}

	/// <summary>
	/// Raises the pressed button add event.
	/// </summary>
	private void OnPressedBtnAdd() {
		ServerManager.instance.REQUEST_FRIEND_REQ(_userInfor.uid);
		// Setting state 0 makes the next FriendCheck show the wait marker instead of add.
		DataManager.instance.mFriendState = 0;
	}

	/// <summary>
	/// Raises the pressed button remove event.
	/// </summary>
	private void OnPressedBtnRemove() {
		// Only friend_type 0 goes to the removal confirmation; every other type gets the
		// DO_NOT_REMOVE_FB_FRIEND alert.
		if (_friendVo.UserInfo.friend_type == 0) {
			Ui.ShowUi<UiWindow>(TypeUiPop.FRIEND_REMOVE_CHECK);
		} else {
			UiAlert.ShowUiAlert<UiWindow> (TypeSysAlert.DO_NOT_REMOVE_FB_FRIEND.ToString());
		}
	}
}
