/*
 * Wraps a Unity InputField so that a pointer press on the field calls a select callback and a
 * submit event calls a submit callback with the current text. Init must be called first, because
 * every accessor reads the field fetched there. Each AddListener overload holds one callback and
 * replaces the previous one instead of adding to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class UiInputField : MonoBehaviour, ISubmitHandler, IPointerDownHandler
{
    private InputField _field;
    private Action _onSelectedListener;
    private Action<string> _onSubmitListener;

    public void Init()
    {
        _field = GetComponent<InputField>();
    }


    /// <summary>
    /// Picked over the string overload when a parameterless delegate is passed.
    /// </summary>
    public void AddListener(Action onSelectedListener)
    {
        _onSelectedListener = onSelectedListener;
    }

    public void AddListener(Action<string> onSubmitListener)
    {
        _onSubmitListener = onSubmitListener;
    }


    /// <summary>
    /// Setting text through the InputField raises its onValueChanged event, so subscribed handlers
    /// run.
    /// </summary>
    public void UpdateFieldText(string msg)
	{
        _field.text = msg;
	}

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_onSelectedListener != null)
        {
            _onSelectedListener.Invoke();
        }
    }

    /// <summary>
    /// Nothing happens if no submit callback has been set.
    /// </summary>
    public void OnSubmit(BaseEventData eventData)
    {
        if (_onSubmitListener != null)
        {
            _onSubmitListener.Invoke(_field.text);
        }
    }


	#region public methods
	public InputField GetInputField()
	{
        return _field;
	}

    public string GetInputText()
	{
        return _field.text;
	}

    public int GetFieldLength()
	{
        return _field.text.Length;
	}

	#endregion
}
