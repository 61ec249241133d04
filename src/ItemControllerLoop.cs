/*
 * Hooks into InfiniteScroll setup: once setup ends it makes the parent ScrollRect unrestricted,
 * and it passes item numbers to each row's Item only before that point.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LANVEVAN;
using DG.Tweening;
using LANVEVAN.UI;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLoop : UIBehaviour, IInfiniteScrollSetup {
	private bool isSetuped = false;

	public void OnPostSetupItems() {
		GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Unrestricted;
		isSetuped = true;
	}

	public void OnUpdateItem(int itemCount, GameObject obj) {
		if(isSetuped == true)
			return;

		var item = obj.GetComponentInChildren<Item>();
		item.UpdateItem(itemCount);
	}
}
