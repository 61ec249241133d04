/*
 * Runs the country list of the country picker. It keeps the full list from DataDIc and a filtered
 * copy, and feeds rows to CountryTemplet items through index-based lookups. It tracks one selected
 * country and enables the choose button only while one is selected. Typing in the search field
 * rebuilds the filtered list by name and moves the selection to that country's new index. On
 * choose, the selection becomes an index into the full list and is handed with its flag to
 * CountryPre.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

//--------------------------------------------------
//  Desc   : 국가변경 팝업의 UI 관리 - 국가선택 list 속 아이템 새로고침 등
//--------------------------------------------------
public class ViewCountry : MonoBehaviour, IVIewCountry
{
    #region PARAMATER
    [SerializeField]
    Text _textBtn;
    [SerializeField] CanvasGroup _group;
    [SerializeField] UiButton _btnChoose;
    [SerializeField] GameObject _btnDisable;
    [SerializeField] Transform _listParent;
    [SerializeField] InputField _inputField;

    [SerializeField] CountryPre _present;

    [SerializeField]
    ItemControllerLimited _itemController;

    /// <summary>
    /// Set in OnDisable so the toggle resets there cannot change the selection; cleared again in
    /// RefreshViewAll.
    /// </summary>
    bool _isDisabling;
    #endregion

    #region VARIABLE
    const string path = "Flag/";

    /// <summary>
    /// Rows shown now; after a search this holds a subset of _countryListOrigin.
    /// </summary>
    List<CountryVO> _countryList = new List<CountryVO>();
    List<CountryVO> _countryListOrigin = new List<CountryVO>();
    Sprite _defaultSprite;
    /// <summary>
    /// Index in _countryList of the selected row, -1 for none; _lastCode holds its code so the
    /// selection survives a new filter.
    /// </summary>
    int _lastIndex = -1;
    string _lastCode = string.Empty;

    /// <summary>
    /// Stops the search handler from running inside itself.
    /// </summary>
    bool _isChecking;
    List<AbsInfiniteItem> _templateList = new List<AbsInfiniteItem>();
    StringBuilder _builder = new StringBuilder();
    #endregion

    void Awake()
    {
        _btnChoose.AddListener = OnPressedBtnChoose;
        _defaultSprite = Resources.Load<Sprite>("Flag/flag_default");
        _inputField.onValueChanged.AddListener(OnFieldValueChangedListener);

    }

    #region ON
    public void RefreshViewAll(List<CountryVO> countryList)
    {
        // A refresh clears the search and the selection, and starts with choose disabled.
        _listParent.gameObject.SetActive(false);
        _countryList = countryList;
        _countryListOrigin = DataDIc.GetCountry();
        _itemController.fCount = _countryList.Count;

        _lastIndex = -1;
        _inputField.text = string.Empty;

        _isDisabling = false;
        SetDisableButton(true);
        _listParent.gameObject.SetActive(true);
    }

    /// <summary>
    /// True shows the disabled overlay, fades the label to 0.3 alpha and blocks input to the group;
    /// false undoes all three.
    /// </summary>
    void SetDisableButton(bool isAcitveDisableButton = false)
    {
        _btnDisable.SetActive(isAcitveDisableButton);

        _textBtn.color = new Color(1, 1, 1, isAcitveDisableButton ? 0.3f : 1);
        _group.interactable = !isAcitveDisableButton ? true : false;
        _group.blocksRaycasts = !isAcitveDisableButton ? true : false;
    }

    public void OnSelecteChanged(int index, string countryCode, bool selected)
    {
        if (_isDisabling)
            return;

        // Turning off the selected row clears the selection and disables choose.
        if (!selected && _lastIndex == index)
        {
            SetDisableButton(true);
            _lastIndex = -1;
            _isDisabling = false;
            return;
        }
        _lastCode = countryCode;
        _lastIndex = !index.Equals(_lastIndex) ? index : _lastIndex;
        SetDisableButton(false);
    }

    public Sprite GetCountryFlag()
    {
        return _defaultSprite;
    }

    /// <summary>
    /// Builds Flag/ plus the lower-case code, so code US gives Flag/us; true reads the filtered
    /// list and false the full list. Returns null if no sprite is there.
    /// </summary>
    public Sprite GetCountryFlag(int index, bool isFullLength = true)
    {
        _builder.Remove(0, _builder.Length);
        _builder.Append(path);
        _builder.Append(!isFullLength ? _countryListOrigin[index].Code.ToLower() : _countryList[index].Code.ToLower());
        return Resources.Load(_builder.ToString(), typeof(Sprite)) as Sprite;
    }
    public string GetCountryCode(int index)
    {
        return _countryList[index].Code;
    }
    public string GetCountryName(int index)
    {
        return _countryList[index].Name;
    }
    public bool IsCurrentSelected(int currentIndex)
    {
        return _lastIndex.Equals(currentIndex) ? true : false;
    }

    /// <summary>
    /// Null past the end tells a row to hide itself.
    /// </summary>
    public CountryVO GetCountry(int index)
    {
        if (index >= _countryList.Count)
        {
            return null;
        }

        return _countryList[index];
    }
    void OnPressedBtnChoose()
    {
        // Equal counts are taken to mean no narrowing, so _lastIndex already indexes the full
        // list; otherwise the saved code is looked up in DataDIc for the full-list index, and the
        // flag is read from the full list.
        if (_countryList.Count == _countryListOrigin.Count)
        {
            _present.OnPressedBtnChoose(_lastIndex.ToString(), GetCountryFlag(_lastIndex, true));
        }
        else
        {
            int index = DataDIc.GetCountryIndexFromCode(_lastCode);
            _present.OnPressedBtnChoose(index.ToString(), GetCountryFlag(index, false));
        }
    }

    void OnDisable()
    {
        _isDisabling = true;

        // Untoggles every row; the _isDisabling flag set just before keeps these changes from
        // reaching OnSelecteChanged.
        for (int i = 0; i < _itemController.transform.childCount; i++)
        {
            _itemController.transform.GetChild(i).GetComponent<CountryTemplet>().Reset();
        }
    }
    void OnFieldValueChangedListener(string value)
    {
        if (_isChecking)
            return;

        _isChecking = true;
        _listParent.gameObject.SetActive(false);
        _countryList = new List<CountryVO>();
        foreach (CountryVO vo in _countryListOrigin)
        {
            // Case-insensitive substring match on the name: typing an keeps every name containing
            // an, in any case.
            string countryName = vo.Name.ToLower();
            if (countryName.Contains(value.ToLower()))
                _countryList.Add(vo);
        }

        // Scrolls the list back to the top by zeroing its y.
        _itemController.transform.localPosition = new Vector3(_itemController.transform.localPosition.x, 0, _itemController.transform.localPosition.z);
        _itemController.fCount = _countryList.Count;

        // Keeps the active selection pointing at the same country in the rebuilt list.
        if (!_btnDisable.activeSelf)
            _lastIndex = _countryList.FindIndex(vo => vo.Code == _lastCode);

        RefreshTemplateList();

        _listParent.gameObject.SetActive(true);
        _isChecking = false;
    }

    void RefreshTemplateList()
    {
        // Row components are collected once from the controller's children and reused afterwards.
        if (_templateList.Count == 0)
        {
            for (int i = 0; i < _itemController.transform.childCount; i++)
            {
                _templateList.Add(_itemController.transform.GetChild(i).GetComponent<AbsInfiniteItem>());
            }
        }

        // Each row is refreshed with its child position as its index.
        for (int i = 0; i < _templateList.Count; i++)
        {
            _templateList[i].RefreshViewItem(i);
        }
    }
    #endregion
}
