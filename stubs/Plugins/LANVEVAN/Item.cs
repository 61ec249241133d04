// Stand-in for the infinite scroll's sample row (LANVEVAN.Item): shows its row number in its Text.
using UnityEngine;
using UnityEngine.UI;

namespace LANVEVAN
{
    public class Item : MonoBehaviour
    {
        public void UpdateItem(int count)
        {
            Text label = GetComponentInChildren<Text>();
            if (label != null) label.text = count.ToString();
        }
    }
}
