using UnityEngine;

/// <summary>
/// A row of an ItemControllerLimited list; the controller hands each pooled row the index of the
/// data it shows.
/// </summary>
public abstract class AbsInfiniteItem : MonoBehaviour
{
    public int CurrentIndex { get; set; }

    public abstract void RefreshViewItem(int newIndex);

    public abstract void UpdateItem(int count);
}
