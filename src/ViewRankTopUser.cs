/*
 * A top-ranking slot that shows a user's portrait and country flag, or hides the portrait when it
 * is a placeholder. Pressing it opens the other-user profile popup for the shown user.
 */
using UnityEngine;
using UnityEngine.UI;
using CYDARIA.Packet;
using System;

public class ViewRankTopUser : MonoBehaviour {

	[SerializeField]
	private Text _textPrize;

	[SerializeField]
	private Image _spriteCountry;

	[SerializeField]
	private UiButton _btnProfile;

	[SerializeField]
	private RawImage _spriteProfile;

	private Texture _textureProfile;

	DownloadTexture _downloader;

	Sprite _defaultSpriteCountry;

	private USER_BRIEF_INFO _userInfo;



    void Awake() {
        _downloader = GetComponent<DownloadTexture>();
		_defaultSpriteCountry = _spriteCountry.sprite;
		_btnProfile.AddListener = OnPressedBtnUserProfile;
    }
	
	public void RefreshViewPrize(int rank){
		SetOnOff( false, false);
	}

	public void RefreshViewProfile(USER_BRIEF_INFO userInfor) {

		_userInfo = userInfor;

		// The downloader is fetched here as well when Awake has not set it yet.
		if (_downloader == null) {
			_downloader = GetComponent<DownloadTexture>();
		}

		_downloader.DownLoadTextrue(userInfor.face_url, (Texture texture)=>{
			_spriteProfile.texture = texture;
		});

		// A code of "kr" or an empty code skips the flag download, so the flag keeps whatever
		// sprite it already has.
		if(!userInfor.country_code.Equals("kr") && !userInfor.country_code.Equals(string.Empty)){

			var curItem = DataDIc.GetCountry(userInfor.country_code);

			_downloader.DownLoadTextureCountry(curItem.Code,(Sprite sprite)=>{
				_spriteCountry.sprite = sprite;
			});
		}
			
		SetOnOff(true, true);
	}


	private void SetOnOff( bool isCountry ,bool isProfile) {
		_spriteProfile.transform.parent.gameObject.SetActive(isProfile);
		if (isCountry == false) {
			_spriteCountry.sprite = _defaultSpriteCountry;
		}
	}


	private void OnPressedBtnUserProfile() {
		// ProfileOtherPre reads this uid when it is enabled and requests that user's data.
		GameData.CurrentSelectedOtherUserUid = _userInfo.uid;
		Ui.ShowUi<UiWindow>(TypeUiPop.USERINFO_OTHER);
	}

}
