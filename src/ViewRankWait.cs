/*
 * A waiting-ranking panel. RefreshViewAll only activates it and leaves the three prize texts
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewRankWait : MonoBehaviour {


	[SerializeField]
	private Text _prizeFir;

	[SerializeField]
	private Text _prizeSec;

	[SerializeField]
	private Text _prizeThi;

	public void RefreshViewAll() {
		gameObject.SetActive(true);
	}
}
