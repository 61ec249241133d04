/*
 * Wraps a UiButtonObjChange as an action button. Awake collects the root and title CanvasGroups. A
 * press on the inner button goes to OnPressedBtnListener, which reports this button's sibling
 * index to the one listener set by AddListener. Disabling turns on the disable overlay and dims
 * only the title. The active object tracks selection separately.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActionButton : MonoBehaviour {
    [SerializeField]
    private Text _textTitle = null;
    [SerializeField]
    private GameObject _activeObj = null;
    [SerializeField]
    private GameObject _btnDisable = null;

    private UiButtonObjChange _btnSelf = null;
    private List<CanvasGroup> _group = new List<CanvasGroup>();
    private System.Action<int, bool> _onClickListener;

    public bool CurrentSelectedStatus { get; set; }
    public BtnPreAction CurrentPreAction { get; set; }

    private void Awake() {
        CurrentSelectedStatus = false;
        // The root group must stay at index 0, because SetGroupAlpha keeps index 0 fully opaque
        // and dims only later entries such as the title.
        _group.Add(transform.GetComponent<CanvasGroup>());
        _group.Add(transform.Find("textTitle").GetComponent<CanvasGroup>());
        _btnSelf = GetComponent<UiButtonObjChange>();
        _btnSelf.AddListener = OnPressedBtnListener;
        CurrentPreAction = BtnPreAction.NONE;
    }

    /// <summary>
    /// Add Listener of Button
    /// </summary>
    public void AddListener(System.Action<int, bool> onClickListener) {
        // Only one listener is kept; a later call replaces it.
        _onClickListener = onClickListener;
    }

    /// <summary>
    /// Set Button String
    /// </summary>
    public void SetButtonText(string msg, bool isActive = true, bool isPreCheck = false, BtnPreAction preAction = BtnPreAction.NONE) {
        _textTitle.text = msg;
        if (!isActive) {
            SetButtonActive(false);
        } else {
            SetButtonActive(true);
        }
        // With isPreCheck false the stored pre-action is kept rather than reset.
        if (isPreCheck) {
            CurrentPreAction = preAction;
        }
    }

    /// <summary>
    /// Works as a toggle: when the button is already selected, a request to select it deselects it
    /// instead. Example: with status false, a call with true shows the active object; a second call
    /// with true hides it and stores false.
    /// </summary>
    public void SetButtonPrecheck(bool isSelected) {
        if (CurrentSelectedStatus) {
            if(isSelected) {
                isSelected = false;
            }
        }
        if(!isSelected) {
            _activeObj.SetActive(false);
        } else {
            _activeObj.SetActive(true);
        }
        CurrentSelectedStatus = isSelected;
    }

    public void SetButtonActive(bool value) {
        if(!value) {
            _btnDisable.SetActive(true);
            SetGroupAlpha(0.7f, false);
        } else {
            _btnDisable.SetActive(false);
            SetGroupAlpha(1f, true);
        }
    }
    /// <summary>
    /// Active Button with Active Object
    /// </summary>
    /// <param name="value">Active Check</param>
    public void SetButtonActiveWithActiveObject(bool value) {
        SetButtonActive(value);
        // Only turns the active object on; passing false leaves it as it was.
        if (value) {
            _activeObj.SetActive(value);
        }
    }

    /// <summary>
    /// Active group of canvas
    /// </summary>
    private void SetGroupAlpha(float alphaValue, bool isActive) {
        for (int i = 0; i < _group.Count; i++) {
            _group[i].alpha = (i == 0) ? 1 : alphaValue;
            _group[i].interactable = isActive;
            _group[i].blocksRaycasts = isActive;
        }
    }
    
    /// <summary>
    /// Changes only input and raycast blocking; alpha and the disable overlay stay as they are.
    /// </summary>
    public void SetBlockAllButton(bool isBlock) {
        for (int i = 0; i < _group.Count; i++) {
            _group[i].interactable = !isBlock;
            _group[i].blocksRaycasts = !isBlock;
        }
    }

    /// <summary>
    /// 버튼이 이미 눌렸는데 다른 버튼을 확인 하면 눌렸던 버튼이 계속 눌림으로 되는 상태를 방지
    /// </summary>
    public void ReleasePressedObject() {
        _btnSelf.ReleasePressedObject();
    }

    public void SetAllInButton(bool isGreen, bool isAllin) {
        _btnSelf.SetButton(isGreen, isAllin);
    }

    private void OnPressedBtnListener() {
        if (_onClickListener != null) {
            // Reports the sibling index, so reordering the buttons changes the index the listener
            // receives.
            _onClickListener(transform.GetSiblingIndex(), false);
        }
    }
}
