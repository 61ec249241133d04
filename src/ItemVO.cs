using System;
using CYDARIA.Packet;

/// <summary>
/// A shop item (emoticon set or strength meter): its codes, whether it is owned and its use period.
/// </summary>
public class ItemVO
{
    bool _isPurchased;
    int _itemNum;
    int _itemCode;
    ITEM_USE_INFO _useInfo;

    public ItemVO(int gemPrice, bool isPurchased, int itemNum, int itemCode)
    {
        _isPurchased = isPurchased;
        _itemNum = itemNum;
        _itemCode = itemCode;
    }

    public int GetItemCode()
    {
        return _itemCode;
    }

    public int GetItemNum()
    {
        return _itemNum;
    }

    public bool IsPurchased()
    {
        return _isPurchased;
    }

    public void SetItemUseInfo(ITEM_USE_INFO info)
    {
        _useInfo = info;
        _isPurchased = true;
    }

    /// <summary>
    /// Whole days left before the item expires, counting a started day from the item's start at the
    /// earliest (a clock behind the server's adds no day); 0 without a use period.
    /// </summary>
    public int LeftDay()
    {
        ulong now = DataManager.instance.GetDBTimestamp();
        if (_useInfo == null || _useInfo.expire_datetime <= now)
            return 0;

        return (int)((_useInfo.expire_datetime - Math.Max(now, _useInfo.start_datetime) + 86399) / 86400);
    }
}
