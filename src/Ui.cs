/*
 * Keeps one instance of each UI window in static dictionaries keyed by TypeUiPop, so any code can
 * show, hide or query windows through static methods. Awake instantiates the serialized UI
 * prefabs, and Start copies the popup root and the chip animation targets to statics. A window not
 * yet registered is loaded from Resources on its first ShowUi and placed under the popup root. A
 * single IToast taken from _resUiToast plays toasts, and later requests wait in a static queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


public class Ui : MonoBehaviour 
{
	[SerializeField] Transform _rootUi;
	[SerializeField] Transform _rootPop;
	[SerializeField] List<GameObject> _resourcesPop = new List<GameObject>();
	[SerializeField] List<GameObject> _resourcesUi = new List<GameObject>();
	[SerializeField] List<Transform> _resUiToast = new List<Transform>();

	static Dictionary<TypeUiPop, UiWindow> _uiDic = new Dictionary<TypeUiPop, UiWindow>();
	static Dictionary<TypeUiPop, UiWindow> _popDic = new Dictionary<TypeUiPop, UiWindow>();

	static Transform _rootPopStatic = null;

	static Dictionary<TypeUiPop, GameObject> _resourcesDic = new Dictionary<TypeUiPop, GameObject>();

	static Queue<TypeUiToast> _toastQueue = new Queue<TypeUiToast>();
	static IToast _uiToast;
    static Toaster _uiToaster;
    [SerializeField] Transform _chipAnimationTarget;
	[SerializeField] Transform _chipAnimationWaitTarget;
	static Transform _chipAniationTargetTrans;
	static Transform _chipAniationWaitTargetTrans;

	private void Awake()
	{
		// The dictionaries are static and outlive this object, so they are cleared before
		// re-registering; otherwise Add would throw on keys left from an earlier load.
		_uiDic.Clear ();
		_resourcesDic.Clear ();
        

	    LoadResourcesUi();
	}

	private void Start()
	{
		LoadChipAnimationTarget ();

		// GetObject parents windows under this static root, so ShowUi needs a Ui Start to have run
		// first.
		_rootPopStatic = _rootPop;
	}
	private void LoadResourcesPop()
	{
		for (int i = 0; i < _resourcesPop.Count; i++)
		{
			Common(_resourcesPop[i], _resourcesPop[i].GetComponent<UiWindow>().UiType, _rootPop, i);
        }

	}

	private void LoadResourcesUi()
	{
		for (int i = 0; i < _resourcesUi.Count; i++) 
		{
			Common (_resourcesUi [i], _resourcesUi [i].GetComponent <UiWindow> ().UiType, _rootUi, i);
		}

        if (_resUiToast.Count != 0)
		{
			_uiToast = (_resUiToast[0].GetComponent(typeof(IToast))) as IToast;
		}
	}

	private void Common(GameObject origin, TypeUiPop uiType, Transform root, int index)
	{
		GameObject targetObj = Instantiate(origin,root);

		targetObj.transform.localPosition = origin.transform.localPosition;
		targetObj.transform.name = targetObj.transform.name.Replace("(Clone)" , string.Empty);

		// Each window is named without the "(Clone)" suffix. Add throws if two prefabs share the
		// same UiType.
		_uiDic.Add (uiType,targetObj.GetComponent<UiWindow>());
	}

	private void LoadChipAnimationTarget()
	{
		_chipAniationTargetTrans = _chipAnimationTarget;
		_chipAniationWaitTargetTrans = _chipAnimationWaitTarget;
	}

	public static void ShowUi<T>(TypeUiPop popType, string msg = null, Action onComplete = null) where T : UiWindow
	{
		var targetUI = GetObject (popType);

		// An already visible window is left as it is, so its message and callback are not
		// replaced.
		if (targetUI.gameObject.activeInHierarchy)
		{
            return;
		}

	    // A null onComplete keeps whatever callback the window already held.
	    if (onComplete != null) {
	        targetUI._onCompleteCallback = onComplete;
	    }
	    if (msg == null) {
            targetUI.Show();
        }
        else {
		    targetUI.ShowWithMessage(msg);
        }
	}

	public static void HideUi<T>(TypeUiPop popType) where T : UiWindow
	{
		UiWindow targetUi = null;

		if (_uiDic.TryGetValue (popType, out targetUi)) 
		{
			targetUi.Hide ();
		} 
		else 
		{
			Debug.LogError (" Not found Exception !! on UiObject : " + popType);
		}
	}

    /// <summary>
    /// -1 => there isn't exist.
    /// </summary>
    public static int IsActive<T>(TypeUiPop checkType) where T : UiWindow
    {
        if (_uiDic.ContainsKey(checkType))
        {
            // 1 means registered and active, 0 means registered but hidden.
            return _uiDic[checkType].gameObject.activeInHierarchy ? 1 : 0;
        }

        return -1;
    }

	static UiWindow GetObject(TypeUiPop popType)
	{
		UiWindow objUi = null;
		Vector3 _curPos = Vector3.zero;

		if (_uiDic.ContainsKey(popType))
		{
			objUi = _uiDic[popType];
			_curPos = objUi.transform.localPosition;
		}
		else
		{
			// An unregistered window loads from a path built from the enum name; for example
			// TypeUiPop.DAILY_BONUS gives "Prefabs/Ui/DAILY_BONUS(Root)". The prefab is cached in
			// _resourcesDic and the instance in _uiDic, so later calls reuse it.
			string tempPath = "Prefabs/Ui/" + popType.ToString () + "(Root)";
			_resourcesDic.Add (popType, Resources.Load(tempPath) as GameObject);
			objUi = Instantiate(_resourcesDic[popType]).GetComponent<UiWindow>();
			_curPos = objUi.transform.localPosition;
			_uiDic.Add(popType, objUi);
		}

	    // The local position saved before SetParent is restored after it, because SetParent keeps
	    // the world position by default. uiIndex sets the window's draw order among the root's
	    // children.
	    objUi.transform.SetParent(_rootPopStatic);
	    objUi.transform.SetSiblingIndex(objUi.uiIndex);
		objUi.transform.localScale = Vector3.one;
		objUi.transform.localPosition = _curPos;
		objUi.transform.name = objUi.transform.name.Replace("(Clone)", string.Empty);

		return objUi.GetComponent<UiWindow>();
	}

    #region GET_UI_OBJECT
	public static UiWindow GetUiObject(TypeUiPop popType)
	{
		UiWindow targetObjUi = null;

		// Unlike GetObject, this never loads anything, so it returns null for a window that is not
		// registered yet.
		if (_uiDic.ContainsKey(popType))
		{
			targetObjUi = _uiDic[popType].GetComponent<UiWindow>();
		}

		return targetObjUi;
	}
    #endregion

	public static void ShowToast<T>(TypeUiToast toast) where T : IToast
	{
        // While the toast is busy the request is queued, and OnCompletToastMsg replays one queued
        // entry per completion.
        if (!_uiToast.IsUsed)
        {
            _uiToast.ShowToast(toast, OnCompletToastMsg);
            Debug.Log("toast current ");
        }
        else
        {
        	Debug.Log("wait!! - already used the toast - Enqueue");	
        	_toastQueue.Enqueue(toast);
        }
	}

	static void OnCompletToastMsg ()
	{
		if (_toastQueue.Count >= 1)
        {
            ShowToast<IToast>(_toastQueue.Dequeue());
            Debug.Log("Dequq in now!! ");
        }
        else
        {
            _uiToast.transform.gameObject.SetActive(false);
		}
    }

	public static Transform GetChipAnimationTarget()
	{
		return _chipAniationTargetTrans;
	}

	public static Transform GetChipAnimationWaitTarget()
	{
		return _chipAniationWaitTargetTrans;
	}
}
