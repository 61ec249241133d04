/*
 * Country picker popup: on every enable it fills its country view with the full list, and when a
 * choice comes back it stores the code and flag on the player's info, sends the change to the
 * server, runs the completion callback and closes.
 */
using UnityEngine;

public class CountryPre : UiWindow
{
    IVIewCountry _view;
    [SerializeField] private Transform _viewCountry;

    void Awake()
    {
        _view = _viewCountry.GetComponent(typeof(IVIewCountry)) as IVIewCountry;
    }
    void OnEnable()
    {
        _view.RefreshViewAll(DataDIc.GetCountry());
    }


    public void OnPressedBtnChoose(string countryIndex, Sprite newSprite)
    {
        // countryIndex must parse as an int index into DataDIc's full list; int.Parse throws
        // otherwise.
        string code = DataDIc.GetCountry(int.Parse(countryIndex)).Code;
        DataManager.instance.mMyInfo.spriteCountry = newSprite;
        DataManager.instance.mMyInfo.country_code = code;

        ServerManager.instance.CHANGE_COUNTRY_REQ(DataManager.instance.mMyInfo.country_code);
        if (_onCompleteCallback != null)
            _onCompleteCallback();
        Hide();
    }
}
