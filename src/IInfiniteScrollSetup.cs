using UnityEngine;
using TMPro;

/// <summary>
/// Infinite scroll setup.
/// 
/// This interface will notify you when your scrollview items are being setup in
/// <see cref="InfiniteScroll.SetupItems(int)">InfiniteScroll.SetupItems(int)</see>
/// and after
/// </summary>
public interface IInfiniteScrollSetup
{
    /// <summary>
    /// To be called after all items have been set up.
    /// </summary>
    void OnPostSetupItems();

    /// <summary>
    /// To be called every time an item is about to be added (at startup or when it's at edge of scroll rect).
    /// </summary>
    /// <param name="itemCount">Item count.</param>
    /// <param name="obj">Object.</param>
    void OnUpdateItem(int itemCount, GameObject obj);
}
