/*
 * Mirrors its Slider's value into a private field, logging each change; SetValue sets only the
 * field.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewSlider : MonoBehaviour
{
	private float _value;

	private Slider _slider;

	private void Awake()
	{
		this._slider = base.GetComponent<Slider>();
		this._slider.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<float>(this.OnChangeValue));
	}

	private void OnChangeValue(float value)
	{
		Debug.Log(value);
		this._value = value;
	}

	public void SetValue(float value)
	{
		// Only the field changes; the Slider keeps its own value.
		this._value = value;
	}
}
