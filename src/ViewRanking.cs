/*
 * Builds the scrolling ranking list from the ranking table stored in DataManager. RefreshViewAll
 * wraps each entry in a RankUserVO, resets the item controller to the top with the new count, and
 * starts a coroutine that fetches profile pictures one by one. The RankTemplet rows then read
 * users, profiles and tooltip anchors back by index through the public getters. Textures are
 * shared through SpriteManager, so users seen before are not downloaded again.
 */
using CYDARIA.Packet;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewRanking : MonoBehaviour
{

    [SerializeField] private Transform[]      _tooltipObjects   = null;
    [SerializeField] private ItemControllerLimited _itemController   = null; 

    /// <summary>
    /// RankTemplet compares this uid to each row's user to highlight the local player.
    /// </summary>
    public ulong MyUid { get; set; }

    DownloadTexture _downloader;

    private List<RankUserVO>      _userList      = new List<RankUserVO>();
    private List<AbsInfiniteItem> _templetList   = new List<AbsInfiniteItem>();

    /// <summary>
    /// Holds the running profile coroutine so a new refresh can stop the previous one before
    /// starting again.
    /// </summary>
    Coroutine _corUserProfile = null;


    #region 갱신
    /// <summary>
    /// 초기화.
    /// </summary>
    private void Init()
    {
        if (_downloader == null)
        {
            _downloader = GetComponent<DownloadTexture>();
        }
    }

    /// <summary>
    /// 전체 갱신.
    /// </summary>
    public void RefreshViewAll()
    {


        MyUid = DataManager.instance.mMyInfo.uid;
        // The controller is switched off while the list and count change and switched back on
        // afterwards, with its y reset to 0 so the list starts at the top.
        _itemController.gameObject.SetActive(false);
        Init();

        _userList.Clear();
        gameObject.SetActive(true);

        for (int i = 0; i < DataManager.instance.mRankDaily.GetRankInforOther.ranking_table.Count; i++)
        {
            _userList.Add(new RankUserVO());
            _userList[i]._userInfor = DataManager.instance.mRankDaily.GetRankInforOther.ranking_table[i];
        }

        _itemController.fCount = DataManager.instance.mRankDaily.GetRankInforOther.ranking_table.Count;
        _itemController.transform.localPosition = new Vector3(_itemController.transform.localPosition.x, 0, _itemController.transform.localPosition.z);
        _itemController.gameObject.SetActive(true);

        // Any previous download loop is stopped, so two loops never fill the same list.
        if (_corUserProfile != null)
        {
            StopCoroutine(_corUserProfile);
            _corUserProfile = null;
        }
        _corUserProfile = StartCoroutine(SetUserProfile());

        RefreshTempletList();
    }

    /// <summary>
    /// 유저 프로필 다운로드 요청.
    /// </summary>
    private IEnumerator SetUserProfile()
    {

        for (int i = 0; i < DataManager.instance.mRankDaily.GetRankInforOther.ranking_table.Count; i++)
        {

            // This flag only controls the pause below. A URL without "http" still triggers a
            // download request when no cached texture exists.
            bool alreadyProfile = _userList[i]._userInfor.user_info.face_url.Contains("http") ? false : true;

            Texture userProFile = Singleton<SpriteManager>.Instance.GetUserProfile(_userList[i]._userInfor.user_info.uid);
            if (userProFile != null)
            {
                alreadyProfile = true;
                _userList[i].UserProfile = userProFile;
            }
            else
            {
                // 유저 프로필 다운로드 요청.
                _downloader.DownLoadTextureWithIndex(_userList[i]._userInfor.user_info.face_url, i, (int targetIndex, Texture texture) =>
                {

                    _userList[targetIndex].UserProfile = texture;
                    Singleton<SpriteManager>.Instance.SetUserProfile(_userList[targetIndex]._userInfor.user_info.uid, texture);
                });
            }


            // The loop waits one frame when a cached texture was used or no http URL was found,
            // and half a second after a web request.
            if (alreadyProfile)
            {
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    /// <summary>
    /// 목록 갱신.
    /// </summary>
    private void RefreshTempletList()
    {

        // Rows are collected from the controller's children only once and reused on later
        // refreshes.
        if (_templetList.Count == 0)
        {

            for (int i = 0; i < _itemController.transform.childCount; i++)
                _templetList.Add(_itemController.transform.GetChild(i).GetComponent<AbsInfiniteItem>());
        }
        
        for (int i = 0; i < _templetList.Count; i++)
        {

            _templetList[i].RefreshViewItem(i);
        }
    }

    #endregion

    #region 함수
    /// <summary>
    /// 요청한 인덱스의 유저의 Texture 데이터 가져오기.
    /// </summary>
    /// <param name="index">유저 목록의 인덱스.</param>
    /// <returns>Texture.</returns>
    public Texture GetUserProfile(int index)
    {

        return _userList[index].UserProfile;
    }

    /// <summary>
    /// 요청한 인덱스의 유저 데이터 가져오기.
    /// </summary>
    /// <param name="index">유저 목록의 인덱스.</param>
    /// <returns>유저 객체 내용.</returns>
    public RankUserVO GetUser(int index)
    {

        // Indexes past the end return null, which RankTemplet uses to hide its extra rows.
        if (index >= _userList.Count)
            return null;

        return _userList[index];
    }
    #endregion

    #region OBSERVER
    public void OnPressedBtnUser(int index)
    {
        // The chosen user's uid is stored in GameData before the other-user popup is opened.
        GameData.CurrentSelectedOtherUserUid = _userList[index]._userInfor.user_info.uid;
        Ui.ShowUi<UiWindow>(TypeUiPop.USERINFO_OTHER);
    }

    /// <summary>
    /// 툴팁 위치 갱신용.
    /// </summary>
    /// <param name="index">유저 인덱스.</param>
    /// <returns>툴팁 위치.</returns>
    public Transform GetTooltipObject(int index)
    {

        // Tooltip anchors are indexed by row, so the array needs one entry per row that shows a
        // prize button.
        return _tooltipObjects[index];
    }
    #endregion
}
