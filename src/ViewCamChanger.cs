/*
 * A selectable camera toggle that forwards button presses to a single externally supplied callback
 * and shows a highlight object.
 */
using UnityEngine;


public class ViewCamChanger : MonoBehaviour
{
    [SerializeField]
    private UiButton            _btnSelf;

    [SerializeField]
    private GameObject          _objSelected;

    public delegate bool        DeleUpdateCamStatus( bool value );
    private DeleUpdateCamStatus _onPressedBtnListener = null;


    private bool                    _isPressed = false;
    public bool IsPressed
    {
        get
        {
            return _isPressed;
        }
        set
        {
            _isPressed = value;
        }
    }

    void Awake()
    {
        // The button is wired in Awake, so the listener set through AddListener can be assigned
        // later.
        _btnSelf.AddListener = OnPressedBtnSelf;
    }

    public void AddListener( DeleUpdateCamStatus onPressedBtnListener )
    {
        // Replaces any earlier listener instead of adding to it.
        _onPressedBtnListener = onPressedBtnListener;
    }

    public void RefreshViewCamStatus(bool isOn)
    {
        _isPressed = isOn;
        _objSelected.SetActive(isOn);
    }

    private void OnPressedBtnSelf()
    {
        if ( null != _onPressedBtnListener)
        {
            // Passes the current pressed state. A press does not toggle _isPressed itself; only
            // RefreshViewCamStatus or the setter changes it.
            if (_onPressedBtnListener(_isPressed))
            {
            }
        }
        else
        {
            Debug.LogError(" not found listener !!!");
        }
    }
}
