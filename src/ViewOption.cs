/*
 * Base for on/off option rows. Setting IsOn stores the flag and calls SetTrigger, which sets the
 * row's alpha, the label text and an icon loaded from Resources. Derived classes read their saved
 * setting into IsOn and toggle it from a button.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ViewOption : MonoBehaviour
{
    public Text _textOnOff;

    public Image _spriteIcon;

    public UiButton _btnConfirm;

    public CanvasGroup _groupSelf;

    public string iconName = string.Empty;

    protected const string _textOn = "on";

    protected const string _textOff = "off";

    protected const float _alphaEnable = 1f;

    protected const float _alphaDisable = 0.3f;

    protected string _transName = string.Empty;

    /// <summary>
    /// Reused for each icon path and cleared at the start of every SetTrigger.
    /// </summary>
    protected StringBuilder _builder = new StringBuilder();

    protected bool _isOn = true;

    protected virtual bool IsOn
    {
        get
        {
            return this._isOn;
        }
        set
        {
            this._isOn = value;
            this.SetTrigger();
        }
    }

    protected virtual void SetTrigger()
    {
        // Builds "Flat Icon/" + iconName + "on" or "off". For example, iconName "sound" loads
        // "Flat Icon/soundon" when on.
        this._builder.Remove(0, this._builder.Length);
        this._builder.Append("Flat Icon/").Append(this.iconName);
        if (this.IsOn)
        {
            // Enabled rows are fully opaque; disabled rows are dimmed to 0.3 alpha.
            this._groupSelf.alpha = 1f;
            this._textOnOff.text = "on".ToUpper();
            this._builder.Append("on");
        }
        else
        {
            this._groupSelf.alpha = 0.3f;
            this._textOnOff.text = "off".ToUpper();
            this._builder.Append("off");
        }
        this._spriteIcon.sprite = Resources.Load<Sprite>(this._builder.ToString());
    }
}
