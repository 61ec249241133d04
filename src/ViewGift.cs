/*
 * Owns the gift list shown through an ItemControllerLimited whose child objects are GiftTemplet
 * rows. While enabled, it copies gifts from DataManager into _giftList and rebuilds whenever
 * GiftManager reports a change or a gift-claim response arrives. Rows ask it for gift data, avatar
 * downloads and button handling by index. Disabling clears the list, so the next enable rebuilds
 * it from scratch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ViewGift : MonoBehaviour, IReceive
{
    [SerializeField]
    private ItemControllerLimited _itemController;

    private DownloadTexture _downloader;

    private List<CYDARIA.Packet.GIFT_INFO> _giftList = new List<CYDARIA.Packet.GIFT_INFO>();

    /// <summary>
    /// Row components taken from the item controller's children the first time the list is rebuilt,
    /// then reused.
    /// </summary>
    private List<AbsInfiniteItem> _templatetList = new List<AbsInfiniteItem>();

    /// <summary>
    /// Index of the gift whose claim is pending; OnReceive removes that entry when the claim
    /// response arrives.
    /// </summary>
    private int _currentSelectedIndex = -1;

    private void Awake()
    {
        _downloader = GetComponent<DownloadTexture>();
    }

    private void OnEnable()
    {
        this.RefreshViewAll();
        ServerManager.instance._eReceiveResData += OnReceive;
        GiftManager._eOnGiftChangedListener += this.UpdateGiftList;
    }

    private void OnDisable()
    {
        ServerManager.instance._eReceiveResData -= OnReceive;
        GiftManager._eOnGiftChangedListener -= this.UpdateGiftList;
        this._giftList.Clear();
    }

    private void RefreshViewAll()
    {
        // Rebuilds only when the list is empty; OnDisable clears it, so each enable rebuilds. The
        // controller is inactive while fCount is updated and is then turned back on.
        if (_giftList.Count == 0)
        {
            _itemController.gameObject.SetActive(false);
            UpdateGiftList();
            this._itemController.fCount = this._giftList.Count;
            this._itemController.gameObject.SetActive(true);
        }
    }

    public CYDARIA.Packet.GIFT_INFO GetGiftInfor(int index)
    {
        // Indices past the end return null; rows treat null as "hide".
        if (index >= _giftList.Count)
        {
            return null;
        }
        else
        {
            return _giftList[index];
        }       
    }

    private void UpdateGiftList()
    {
        this._giftList.Clear();
        for (int i = 0; i < DataManager.instance.mGift.GetGifts.Count; i++)
        {
            this._giftList.Add(DataManager.instance.mGift.GetGifts[i]);
        }
        // The rows are refreshed with their child order as the index, so each row starts on the
        // gift at its own position.
        if (this._templatetList.Count == 0)
        {
            for (int i = 0; i < this._itemController.transform.childCount; i++)
            {
                _templatetList.Add(this._itemController.transform.GetChild(i).GetComponent<AbsInfiniteItem>());
            }
        }
        for (int j = 0; j < this._templatetList.Count; j++)
        {
            this._templatetList[j].RefreshViewItem(j);
        }
    }

    public void GetProfile(int index, Action<int, Texture> onCompleteDownload)
    {
        // The index is captured at request time so the callback can tell the row which entry the
        // texture belongs to.
        _downloader.DownLoadTextrue(_giftList[index].user_info.face_url, (Texture texture) =>
        {
            onCompleteDownload(index, texture);
        });
    }

    public void OnPressedBtnUser(int index)
    {
        GameData.CurrentSelectedOtherUserUid = _giftList[index].user_info.uid;
        Ui.ShowUi<UiWindow>(TypeUiPop.USERINFO_OTHER, null, null);
    }

    public void OnPressedBtnCollect(int index)
    {
        // Out-of-range indices are ignored, including the -1 default.
        if (index >= _giftList.Count || index <= -1)
        {
            return;
        }
        _currentSelectedIndex = index;
        UiLobby.aUpdateTextChipOrGemPreventOnce(true, false);
        ServerManager.instance.CLAIM_GIFT_REQ(this._giftList[index].gift_uid);
    }

    public void OnReceive(TypeProtocol receiveType)
    {
        // Any GIFT_CLAIM_RES removes the entry at the stored index and redraws the list.
        if (receiveType.Equals(TypeProtocol.GIFT_CLAIM_RES))
        {
            DataManager.instance.mGift.RemoveGift(_currentSelectedIndex);
            UpdateGiftList();
        }
    }
}
