/*
 * Keeps a list of GIFT_INFO entries and calls one static listener whenever UpdateGift or
 * RemoveGift runs. Replacing the list through the GetGifts setter does not notify.
 */
using System;

using UnityEngine;
using System.Collections.Generic;
using CYDARIA.Packet;

public class GiftManager : MonoBehaviour
{
    public static Action _eOnGiftChangedListener;

    List<GIFT_INFO> _giftList = new List<GIFT_INFO>();

    public int GetGiftCount()
    {
        return _giftList.Count; 
    }

    public bool HasGift()
    {
        return _giftList.Count < 1 ? false : true;
    }

    public List<GIFT_INFO> GetGifts
    {
        get { return _giftList; }
        set { _giftList = value; }
    }

    /// <summary>
    /// Scans the whole list, so when several gifts share a uid the last match wins; returns null
    /// when none matches.
    /// </summary>
    GIFT_INFO GetGift(System.UInt64 uId)
    {
        GIFT_INFO gift = null;
        for (int i = 0; i < _giftList.Count; i++)
        {
            if (_giftList[i].user_info.uid == uId)
            {
                gift = _giftList[i];
            }
        }

        return gift;
    }

    void OnChangedNotify()
    {
        if (_eOnGiftChangedListener != null)
        {
            _eOnGiftChangedListener();
        }
    }

    public void UpdateGift(int giftType, GIFT_INFO newGift)
    {
        // Only type 1 adds the gift; any other type leaves the list unchanged but still notifies.
        if (giftType == 1)
        {
            _giftList.Add(newGift);
        }

        OnChangedNotify();
    }

    public void RemoveGift(int removeIndex)
    {
        // An out-of-range index logs an error and returns without notifying.
        if (removeIndex >= _giftList.Count || removeIndex <= -1)
        {
            Debug.LogError("Fail to Remove Gift - index : " + removeIndex);
            return;
        }

        _giftList.RemoveAt(removeIndex);
        OnChangedNotify();
    }
}
