/*
 * Emoticon picker: tab buttons switch between three emoticon sets, slot buttons send the chosen
 * emoticon to the server, and a purchase button buys the shown set with gems. Start fills the
 * owned list from item data and opens the Monkey tab. A tab press runs IsPossibleChangeType, then
 * ChangeTypeOfEmotion to reload slot sprites and locks only when the set changed, then MenuOnOff
 * to show either the days-left timer or the purchase button. Server-response and gem-count
 * subscriptions exist only while the object is enabled, and a store-use response refreshes the
 * current set.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ViewEmoticon : MonoBehaviour {
    [SerializeField]
    Text _textGemCount = null;
    [SerializeField]
    UiButton _btnPurchase = null;
    [SerializeField]
    GameObject _limitTimer = null;
    [SerializeField]
    List<ViewEmoticonTab> _emosTabLIst = new List<ViewEmoticonTab>();
    [SerializeField]
    List<ViewEmoticonType> _emosTypeList = new List<ViewEmoticonType>();
    [SerializeField]
    EmoticonPre _present = null;

    private StringBuilder _builder = new StringBuilder();
    /// <summary>
    /// Prefixes for the three sets; ChangeTypeOfEmotion picks one using the type's integer value
    /// minus one, so that value must be 1 to 3.
    /// </summary>
    private string[] _emoticonsName = { "ic_emo_01_0", "ic_emo_02_0", "ic_emo_03_0" };
    private const string _typeNameMan = "emoMan";
    private const string _typeNameGirl = "emoGirl";
    private const string _typeNameMonkey = "emoMon";
    private List<TypeEmoticon> _purchaseList = new List<TypeEmoticon>();
    private TypeEmoticon _currentEmoticons;

    public static event System.Action<List<ViewEmoticonType>, TypeEmoticon> eOnChangedEmoticons;

    private void Awake() {
        for (int i = 0; i < _emosTabLIst.Count; i++) {
            _emosTabLIst[i].InitWIthListener(OnPressedBtnTabEmoticon);
        }
        for (int i = 0; i < _emosTypeList.Count; i++) {
            _emosTypeList[i].InitWithLIstener(OnPressedBtnShowEmoticon);
        }
        _btnPurchase.AddListener = OnPressedBtnPurchase;
    }

    private void OnEnable() {
        ServerManager.instance._eReceiveResData += OnReceive;
        DataManager.instance.mMyInfo._eOnChangedGem += OnChangedListenerGem;
    }

    private void OnDisable() {
        ServerManager.instance._eReceiveResData -= OnReceive;
        DataManager.instance.mMyInfo._eOnChangedGem -= OnChangedListenerGem;
    }

    private void OnChangedListenerGem(ulong newCount) {
        _textGemCount.text = newCount.ToString();
    }

    private void Start() {
        var itemvOs = DataManager.instance.mItems.GetEmoticonsAll();
        foreach (var vo in itemvOs) {
            if (vo.IsPurchased()) {
                // Each owned item's number is parsed as a TypeEmoticon value, so item numbers and
                // emoticon type values share one numbering.
                _purchaseList.Add((TypeEmoticon)System.Enum.Parse(typeof(TypeEmoticon), vo.GetItemNum().ToString()));
            }
        }
        // Setting Monkey before the tab call makes IsPossibleChangeType return false. This call
        // therefore highlights the first tab and sets up the menu without reloading slot sprites.
        _currentEmoticons = TypeEmoticon.Monkey;
        OnPressedBtnTabEmoticon(_typeNameMonkey);
    }

    /// <summary>
    /// 이모티콘 탭 변경 체크 및 <see cref="_currentEmoticons"/> 구분하기
    /// </summary>
    private bool IsPossibleChangeType(string selectedEmoticon) {
        // A name matching no tab falls back to Monkey and highlights no tab.
        TypeEmoticon selectedEmo = TypeEmoticon.Monkey;
        if (selectedEmoticon.Equals(_typeNameMonkey)) {
            selectedEmo = TypeEmoticon.Monkey;
            TabOnOnff(0);
        } else if (selectedEmoticon.Equals(_typeNameMan)) {
            selectedEmo = TypeEmoticon.Man;
            TabOnOnff(1);
        } else if (selectedEmoticon.Equals(_typeNameGirl)) {
            selectedEmo = TypeEmoticon.Girl;
            TabOnOnff(2);
        }
        // Returns false when the set is unchanged, so callers skip reloading sprites.
        if (_currentEmoticons.Equals(selectedEmo)) return false;
        _currentEmoticons = selectedEmo;
        return true;
    }

    /// <summary>
    /// 상의의 버튼탭 하나씩만 활성화되도록 셋팅
    /// </summary>
    /// <param name="activeIndex">active index</param>
    private void TabOnOnff(int activeIndex) {
        for (int i = 0; i < _emosTabLIst.Count; i++) {
            _emosTabLIst[i].SetBlockSprite((i == activeIndex) ? false : true);
        }
    }

    private void ChangeTypeOfEmotion() {
        bool purchased = IsPurchased();
        for (int i = 0; i < _emosTypeList.Count; i++) {
            _builder.Remove(0, _builder.Length);
            // Example: type value 1 and i = 1 give "ic_emo_01_0" + "2" = "ic_emo_01_02"; each slot
            // in order gets the next number.
            _builder.Append(_emoticonsName[(int)_currentEmoticons - 1]).Append((i + 1).ToString());
            _emosTypeList[i].InitWithSprite(_builder.ToString());
            _emosTypeList[i].SetSpriteBlock(!purchased);
        }
    }

    private void MenuOnOff() {
        if (IsPurchased()) {
            // Monkey never shows the days-left timer; other owned sets do.
            _limitTimer.SetActive(_currentEmoticons == TypeEmoticon.Monkey ? false : true);
            _btnPurchase.gameObject.SetActive(false);
            // activeInHierarchy is also false when a parent is inactive, and then the days-left
            // text is not updated.
            if (_limitTimer.activeInHierarchy) {
                var vo = DataManager.instance.mItems.GetItem((int)_currentEmoticons);
                string day = vo.LeftDay() + "days left";
                GameObject obj = _limitTimer.transform.Find("textLeftDays").gameObject;
                obj.GetComponent<Text>().text = day;
            }
        } else {
            _limitTimer.SetActive(false);
            _btnPurchase.gameObject.SetActive(true);
            _textGemCount.text = DataManager.instance.mMyInfo.gem.ToString();
        }
    }

    private bool IsPurchased() {
        bool purchased = false;
        for (int i = 0; i < _purchaseList.Count; i++) {
            if (_purchaseList[i] == _currentEmoticons) {
                purchased = true;
                break;
            }
        }
        return purchased;
    }
    /* Event Listener */
    private void OnPressedBtnShowEmoticon(int index) {
        // Example: type value 2 and slot index 3 give request number 23.
        int protoIndex = ((int)_currentEmoticons) * 10 + index;
        ServerManager.instance.EMOTOCON_REQ(protoIndex);
        // Subscribers get the slot list and the current type, then the picker hides through the
        // EmoticonPre on this object.
        eOnChangedEmoticons(_emosTypeList, _currentEmoticons);
        GetComponent<EmoticonPre>().Hide();
    }

    private void OnPressedBtnTabEmoticon(string transformName) {
        if (IsPossibleChangeType(transformName)) {
            ChangeTypeOfEmotion();
        }
        MenuOnOff();
    }

    private void OnPressedBtnPurchase() {
        Singleton<StoreManager>.Instance.CheckUseChipAndGem(0, 5, false, CheckResult);
    }

    private void CheckResult(bool result) {
        if (result) {
            // On success the type joins the local owned list at once. The visible refresh happens
            // in OnReceive when a STORE_USE_ITEM_RES arrives.
            _purchaseList.Add(_currentEmoticons);
            DataManager.instance.mItems.PurchaseItem((int)_currentEmoticons);
            DataManager.instance.mItems.UpdateItems((int)_currentEmoticons);
        }
    }

    private void OnReceive(TypeProtocol type) {
        if (type.Equals(TypeProtocol.STORE_USE_ITEM_RES)) {
            string typeName = string.Empty;
            if (_currentEmoticons == TypeEmoticon.Girl) {
                typeName = _typeNameGirl;
            } else if (_currentEmoticons == TypeEmoticon.Man) {
                typeName = _typeNameMan;
            }
            OnPressedBtnTabEmoticon(typeName);
            // The type has not changed, so the tab call alone does not reload sprites; this call
            // refreshes their lock state after a purchase.
            ChangeTypeOfEmotion();
            _btnPurchase.gameObject.SetActive(false);
        }
    }
}
