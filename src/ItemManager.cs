/*
 * Keeps a fixed local list of ItemVO entries, looked up by item number, and merges server item-use
 * records into them by item code. A purchase sends the matched item's code to the server.
 * UpdateItems can also stamp a use period locally, starting from the database timestamp.
 */
using System.Collections.Generic;
using CYDARIA.Packet;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    private List<ItemVO> _itemList = new List<ItemVO>();
    private List<ITEM_USE_INFO> _items = new List<ITEM_USE_INFO>();

    private void OnEnable()
    {
        Init();
    }

    private void Init()
    {
        this._itemList.Add(new ItemVO(0, true, 1, 2001));
        this._itemList.Add(new ItemVO(5, false, 2, 2002));
        this._itemList.Add(new ItemVO(5, false, 3, 2003));
        this._itemList.Add(new ItemVO(5, true, 10, 1001));
    }

    public void PurchaseItem(int itemIndex)
    {
        ServerManager.instance.USE_ITEM_REQ(GetItem(itemIndex).GetItemCode());
    }

    public void UpdateItems(int itemIndex)
    {
        ITEM_USE_INFO info = new ITEM_USE_INFO();
        info.item_code = GetItem(itemIndex).GetItemCode();
        // The start time comes from DataManager's database timestamp, not the device clock.
        info.start_datetime = DataManager.instance.GetDBTimestamp();
        info.expire_datetime = info.start_datetime + 432000; //일단 5일

        GetItem(itemIndex).SetItemUseInfo(info);
    }

    public void UpdateItemStatus(List<ITEM_USE_INFO> items)
    {
        this._items = items;

        // Each server record updates the first local entry with the same code. Records with no
        // matching code are ignored.
        for (var i = 0; i < items.Count; i++)
        {
            for (var j = 0; j < _itemList.Count; j++)
            {
                if (items[i].item_code == _itemList[j].GetItemCode())
                {
                    _itemList[j].SetItemUseInfo(items[i]);
                    break;
                }
            }
        }
    }


    public ItemVO GetItem(int itemNum)
    {
        // Starts at 0, so an unknown number falls back to the first entry. An empty list makes the
        // indexer throw.
        int targetIndex = 0;

        for(int i=0; i<_itemList.Count; i++)
        {
            if (_itemList[i].GetItemNum() == itemNum)
            {
                targetIndex = i;
                break;
            }
        }
        return _itemList[targetIndex];
    }

    private ITEM_USE_INFO GetItemFromServer(int itemCode)
    {
        foreach(var item in _items)
        {
            if (item.item_code == itemCode)
                return item;
        }
        return null;
    }

    public List<ItemVO> GetEmoticonsAll()
    {
        // Returns the internal list itself, so changes made by callers affect this manager.
        return _itemList;
    }
}
