// Stand-in for the vendored uGUI infinite scroll list (LANVEVAN.UI.InfiniteScroll): each time it is enabled it lays out rows from the item prefab and has its IInfiniteScrollSetup components fill them, scrolling a bounded list through to its end.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LANVEVAN.UI
{
    public class InfiniteScroll : UIBehaviour
    {
        public enum Direction { Vertical, Horizontal }

        const int MaxItems = 1000;

        [SerializeField] public RectTransform itemBase;
        [SerializeField] public int instantateItemCount = 9;
        public Direction direction;

        readonly List<RectTransform> items = new List<RectTransform>();

        public float itemScale
        {
            get { return itemBase == null ? 0f : direction == Direction.Vertical ? itemBase.sizeDelta.y : itemBase.sizeDelta.x; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetupItems();
        }

        // The first instantateItemCount rows are set up, then the controllers are told; a list that is not endless
        // (its ScrollRect not Unrestricted) is then scrolled through: rows are added while the controllers keep them shown.
        void SetupItems()
        {
            if (itemBase == null) return;
            itemBase.gameObject.SetActive(false);
            int count = 0;
            for (; count < instantateItemCount; count++) UpdateRow(count);
            CallControllers("OnPostSetupItems");
            ScrollRect scroll = GetComponentInParent<ScrollRect>();
            bool endless = scroll != null && scroll.movementType == ScrollRect.MovementType.Unrestricted;
            if (!endless)
                while (count < MaxItems && count > 0 && items[count - 1].gameObject.activeSelf) UpdateRow(count++);
            for (int i = count; i < items.Count; i++) items[i].gameObject.SetActive(false);
        }

        void UpdateRow(int index)
        {
            if (index == items.Count)
            {
                var row = ((GameObject)Instantiate(itemBase.gameObject, transform)).GetComponent<RectTransform>();
                row.name = index.ToString();
                row.anchoredPosition = direction == Direction.Vertical ? new Vector2(0f, -itemScale * index) : new Vector2(itemScale * index, 0f);
                items.Add(row);
            }
            items[index].gameObject.SetActive(true);
            CallControllers("OnUpdateItem", index, items[index].gameObject);
        }

        // IInfiniteScrollSetup is the game's own interface, so its implementers on this object are found by name.
        void CallControllers(string method, params object[] args)
        {
            foreach (Component c in GetComponents<Component>())
            {
                if (c == null) continue;
                System.Type setup = c.GetType().GetInterface("IInfiniteScrollSetup");
                if (setup != null) setup.GetMethod(method).Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }
}
