/*
 * Caches each direct child GameObject of its transform, in sibling order, when the component
 * wakes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewBet : MonoBehaviour {
    private List<GameObject> _listBet = new List<GameObject>();

    private void Awake() {
        for (int i = 0; i < transform.childCount; i++) {
            _listBet.Add(transform.GetChild(i).gameObject);
        }
    }

    public void RefreshViewAll() {
    }
}
