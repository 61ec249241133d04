/*
 * One recycled row of the country list. The scroll controller calls RefreshViewItem or UpdateItem
 * with a row index, and the row pulls its name, code, flag and selected state from ViewCountry.
 * Toggle changes go back to ViewCountry under that index.
 */
using UnityEngine;
using UnityEngine.UI;
public class CountryTemplet : AbsInfiniteItem
{
    [SerializeField] Toggle _toggle;

    [SerializeField] Text _textContry;
    [SerializeField] Image _spriteCountry;

    [SerializeField] ViewCountry _viewCountry;

    string _code;

    CountryVO _vo;
    Sprite tempSprite;

    void Awake()
    {
        _toggle.onValueChanged.AddListener(OnValueChanged);
    }

    public override void RefreshViewItem(int newIndex)
    {
        // Rows at local y 10 or higher are hidden without being filled.
        if (transform.localPosition.y >= 10)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        UpdateItem(newIndex);
    }

    public override void UpdateItem(int count)
    {
        // Looked up and filled by count, then reindexed; past the list end it is hidden.
        _vo = _viewCountry.GetCountry(count);
        if (_vo == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        _textContry.text = _viewCountry.GetCountryName(count);
        _toggle.isOn = _viewCountry.IsCurrentSelected(count);
        _code = _viewCountry.GetCountryCode(count);
        // The flag is read from the filtered list; a missing resource gives null, and the default
        // flag is used instead.
        tempSprite = _viewCountry.GetCountryFlag(count, true);
        if (tempSprite == null)
            tempSprite = _viewCountry.GetCountryFlag();

        _spriteCountry.sprite = tempSprite;
        Index = count;
    }

    public void Reset()
    {
        _toggle.isOn = false;
    }
    /// <summary>
    /// Forwards the row's current Index and code; ViewCountry ignores the change while its
    /// _isDisabling flag is set.
    /// </summary>
    void OnValueChanged(bool selected)
    {
        _viewCountry.OnSelecteChanged(Index, _code, selected);
    }

    public int Index { get; set; }
}
