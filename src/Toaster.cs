/*
 * Plays toasts one at a time from Resources prefabs instantiated under this transform. A request
 * made while a toast is showing waits in a static queue. Each toast's completion callback starts
 * the next one, or deactivates this object once the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Toast class的输出类, 供外部使用， 放出一个toast提示对象。
public class Toaster : MonoBehaviour {

    private static Queue<TypeUiToast> _toastQueue = new Queue<TypeUiToast>();



    private Dictionary<TypeUiToast, IToast> _toastDic = new Dictionary<TypeUiToast, IToast>();

    private bool _isShowing = false;

	string[] _path = 
	{
		"Toast/pop_toast(mission)",
		"Toast/ranking",
		"Toast/pop_toast(mainterance)"
	};

	public void ShowToast(TypeUiToast toastType )
	{
        // Shows immediately only when no toast is playing; otherwise it waits for OnCompleteToast.
        if (!_isShowing)
        {
            IToast targetToast = null;

            if (!_toastDic.TryGetValue(toastType, out targetToast))
            {
                // The enum value is used as the index into _path, so toast types must stay in the
                // same order as the paths.
                var index = (int)toastType;
                targetToast = CopyToast(index);
            }
            _isShowing = true;
            targetToast.ShowToast(toastType, OnCompleteToast);
        }
        else
        {
            _toastQueue.Enqueue(toastType);
        }
	
	}

    void OnCompleteToast()
    {
        // The flag is cleared before dequeuing, so the recursive ShowToast plays the next toast
        // instead of queueing it again.
        _isShowing = false;
        if (_toastQueue.Count != 0)
        {
            ShowToast(_toastQueue.Dequeue());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    IToast CopyToast(int index)
	{

		var targetObj = Instantiate (Resources.Load<GameObject> (_path[index])) as GameObject;
        targetObj.transform.SetParent (transform);
		targetObj.transform.localScale = Vector3.one;
		targetObj.transform.localPosition = Vector3.zero;
		targetObj.SetActive (true);

		return (targetObj.GetComponent (typeof(IToast))) as IToast;
	}



}
