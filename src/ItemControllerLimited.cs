using LANVEVAN.UI;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Feeds a vertical InfiniteScroll list of fCount rows: each pooled row shows the data at its index
/// and rows past the end are hidden. Callers set fCount and switch the object off and on, which
/// lays the rows out again from the first one.
/// </summary>
[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLimited : UIBehaviour, IInfiniteScrollSetup
{
    public int fCount;

    public void OnPostSetupItems()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        Vector2 delta = rectTransform.sizeDelta;
        delta.y = GetComponent<InfiniteScroll>().itemScale * fCount;
        rectTransform.sizeDelta = delta;
    }

    public void OnUpdateItem(int itemCount, GameObject obj)
    {
        if (itemCount < 0 || itemCount >= fCount)
        {
            obj.SetActive(false);
            return;
        }

        obj.SetActive(true);
        obj.GetComponentInChildren<AbsInfiniteItem>().UpdateItem(itemCount);
    }
}
