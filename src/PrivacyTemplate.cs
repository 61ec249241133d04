/*
 * Hides the first child of this object whenever the parent has moved too far from where it was
 * when this object was enabled. Awake caches the parent and child, OnEnable records the limits,
 * and Update checks the parent's drift against them every frame.
 */
using UnityEngine;

public class PrivacyTemplate : MonoBehaviour
{
    private float _myHeight = 0f;
    private float _parentLocalBase = 0f;
    private Transform _parent;
    private GameObject _textChild;

	private void Awake()
	{
        _parent = transform.parent.transform;
        _textChild = transform.GetChild(0).gameObject;
    }

	private void OnEnable()
	{
        RectTransform thisRectTrans = GetComponent<RectTransform>();
        // Height plus the distance from the parent origin sets how far the parent may move up
        // before the text is hidden.
        _myHeight = Mathf.Abs(thisRectTrans.sizeDelta.y) + Mathf.Abs(thisRectTrans.localPosition.y);
        _parentLocalBase = _parent.localPosition.y;
    }

	private void Update()
	{
        float localY = _parent.localPosition.y - _parentLocalBase;
        // Lower bound on the drift, e.g. own y of -100 and parent base 50 gives 100 - 110 = -10.
        float yLimit = Mathf.Abs(transform.localPosition.y) - (_parentLocalBase * 2.2f);

        if (localY > _myHeight || localY < yLimit)
        {
            _textChild.SetActive(false);
        }
		else
		{
            _textChild.SetActive(true);
        }
	}
}
