/*
 * Represents one recycled row in the infinite ranking list, drawing the user at its current list
 * index. When the list controller calls RefreshViewItem, the row hides itself if it has scrolled
 * above the viewport. Otherwise it updates its trophy, prize button and user data from
 * ViewRanking. Profile pictures that are not yet cached are received through the user object's
 * completion event, which the row subscribes to and later unsubscribes from as it is reused for
 * other indexes. The prize button toggles a shared tooltip that is anchored to a per-index target.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankTemplet : AbsInfiniteItem
{

    [Header("Text")]
    [SerializeField] private Text         _textRank        = null;
    [SerializeField] private Text         _textname        = null;
    [SerializeField] private Text         _textCountWin    = null;

    [Header("Image")]
    [SerializeField] private Image        _spriteThropy    = null;
    [SerializeField] private Image        _spriteCountry   = null;
    [SerializeField] private RawImage      _spriteProfile   = null;

    [Header("Etc")]
    [SerializeField] private UiButton     _btnUser         = null;
    [SerializeField] private UiButton     _btnPrize        = null;
    [SerializeField] private GameObject   _bgHightlight    = null;
    [SerializeField] private TooltipPosition _tooltip      = null;

    [Header("Parent")]
    [SerializeField] private ViewRank     _viewParent      = null;
    [SerializeField] private ViewRanking  _viewRanking     = null;

    /// <summary>
    /// Zero-based position in the user list, so the displayed rank is Index + 1.
    /// </summary>
    public int Index { get; set; }

    private RankUserVO _vo;
    private int _curRank;

    /// <summary>
    /// Only ranks 1 to 3 get their own trophy and a prize button.
    /// </summary>
    private const int RANK_LIMIT = 3;
    private DownloadTexture _downloader;

    // ########################################################################
    // 초기화.
    // ########################################################################

    private void Awake()
    {

        _btnUser.AddListener  = OnPressedBtnUser;
        _btnPrize.AddListener = OnPressedBtnPrize;

        _downloader = GetComponent<DownloadTexture>();
    }

    // ########################################################################
    // 함수.
    // ########################################################################

    /// <summary>
    /// 부모 위치에 따른 아이템 상태 갱신.
    /// </summary>
    /// <param name="newIndex">인덱스.</param>
    public override void RefreshViewItem(int newIndex)
    {
        // A row pushed more than 10 units above its parent's origin is treated as scrolled out and
        // is hidden.
        if (transform.localPosition.y > 10)
        {
            gameObject.SetActive(false);

        }
        else
        {

            UpdateItem(newIndex);
        }
    }

    /// <summary>
    /// 유저 정보 갱신.
    /// </summary>
    /// <param name="count">좌표.</param>
    public override void UpdateItem(int count)
    {
        Index     = count;
        _curRank  = count + 1;

        UpdateViewCommon();
    }

    /// <summary>
    /// 절대값 갱신.
    /// </summary>
    private void UpdateViewCommon()
    {
        SetThropy();
        SetTooltip();
        SetInformation();
    }

    #region 갱신 - 정보.
    /// <summary>
    /// 트로피 이미지 갱신.
    /// </summary>
    private void SetThropy()
    {
        // Ranks 1 to 3 use sprites 0 to 2 through Index, and every other rank uses sprite 3. For
        // example, Index 5 (rank 6) maps to sprite 3.
        _spriteThropy.sprite = _viewParent.GetSpriteThropy(_curRank > RANK_LIMIT ? RANK_LIMIT : Index);
    }

    /// <summary>
    /// 툴팁 갱신.
    /// </summary>
    private void SetTooltip()
    {

        _btnPrize.gameObject.SetActive(_curRank > RANK_LIMIT ? false : true);
    }

    /// <summary>
    /// 끌어온 유저들 정보로 갱신.
    /// </summary>
    private void SetInformation()
    {

        if (_vo != null)
        {
            // The row drops its subscription on the previous user object before switching, so a
            // download for the old user cannot overwrite this row later.
            _vo._eOnCompleteDownloadProfile -= UpdateUserProfile;
        }
        _vo = _viewRanking.GetUser(Index);
        // GetUser returns null past the end of the list, so rows beyond the user count are hidden.
        if (_vo == null)
        {
            gameObject.SetActive(false);
            return;
        }

        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        // The row background is highlighted when it is the local player's row.
        _bgHightlight.SetActive(_viewRanking.MyUid == _vo._userInfor.user_info.uid ? true : false);
        _textname    .text = _vo._userInfor.user_info.name;
        _textRank    .text = _vo._userInfor.ranking.ToString();
        _textCountWin.text = "Wins " + _vo._userInfor.point.ToString();

        // The flag is filled asynchronously, and a null sprite leaves the previous flag in place.
        _downloader.DownLoadTextureCountry(_vo._userInfor.user_info.country_code, (Sprite countrySprite) =>
        {
            if (countrySprite != null)
            {
                _spriteCountry.sprite = countrySprite;
            }
        });

        // A texture already stored on the user object is used directly. Otherwise the row waits
        // for that object's download event.
        Texture userProfileTexture = _viewRanking.GetUserProfile(Index);
        if (userProfileTexture == null)
        {
            _vo.SetProfileDownloadListener(Index);
            _vo._eOnCompleteDownloadProfile += UpdateUserProfile;
        }
        else
            _spriteProfile.texture = userProfileTexture;
    }

    /// <summary>
    /// 다운로드에 성공한 유저 정보로 갱신.
    /// </summary>
    /// <param name="profile">다운로드 받은 유저 프로필.</param>
    /// <param name="targetIndex">갱신 요청한 인덱스.</param>
    private void UpdateUserProfile(Texture profile, int targetIndex)
    {
        
        // The row may have been reused for another index before the download finished, so the
        // texture is applied only if the index still matches.
        if (targetIndex == Index)
        {
            _spriteProfile.texture = profile;
        }
        _vo._eOnCompleteDownloadProfile -= UpdateUserProfile;
    }
    #endregion

    // ########################################################################
    // 상속.
    // ########################################################################

    private void OnPressedBtnPrize()
    {
        Debug.Log("btn prize : " + Index);
        // Each press toggles the tooltip. When shown, it follows the tooltip anchor that
        // ViewRanking holds for this index.
        _tooltip.gameObject.SetActive(!_tooltip.gameObject.activeInHierarchy);
        if(_tooltip.gameObject.activeInHierarchy)
        {
            _tooltip.SetTarget(_viewRanking.GetTooltipObject(Index));
        }
    }

    private void OnDisable()
    {
        // Hiding the row also hides its tooltip.
        _tooltip.gameObject.SetActive(false);
    }

    private void OnPressedBtnUser()
    {
        _viewRanking.OnPressedBtnUser(Index);
    }
}
