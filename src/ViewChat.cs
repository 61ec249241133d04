/*
 * Runs the table chat: a scrolling panel of rows, quick-message buttons, a text input and a
 * one-line mini chat label. Messages from ChatManager and showdown results arriving through the
 * static aOnUpdateWinner become rows built from templates under _contents and are copied to the
 * mini label. A turn notification hides the panel and parks the unsent input, which is restored
 * when the panel reopens; sending goes through ServerManager.CHAT_REQ and is blocked during the
 * player's own turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using CYDARIA.Packet;
using TaldaLor;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ViewChat : MonoBehaviour
{
    /// <summary>
    /// Static hook for showdown results; each Awake points it at that instance's
    /// SetMsgFromShowdown, so the last view to wake receives them.
    /// </summary>
    public static Action<string, string, int, string> aOnUpdateWinner;

    private const int BASIC_LINE_LENGTH = 15;
    private float _originPositionOfContents;
    private bool _isMyTurn = false;
    private string _storedMsg = string.Empty;
    private List<string> _quickMsgList = new List<string>();
    private List<Sprite> _winnerCardList = new List<Sprite>();
    /// <summary>
    /// Every row created, chat or winner, in creation order; its heights drive scrolling and all
    /// rows are re-enabled when the panel opens.
    /// </summary>
    private List<GameObject> _chatList = new List<GameObject>();
    private StringBuilder _builder = new StringBuilder();

    [Header("msg quick")]
    [SerializeField] private Transform _quickMsgParent;
    [SerializeField] private InputField _inputField;
    [SerializeField] private UiInputField _inputfieldCustom;

    [Header("msg chat")]
    [SerializeField] private Transform _contents;
    [SerializeField] private GameObject _templetChat;
    [SerializeField] private GameObject _templetWins;
    [SerializeField] private RectTransform _scrollview;
    [SerializeField] private RectTransform _contentsTrans;

    [Header("chat opener")]
    [SerializeField] private UiButton _btnChatOpener;
    [SerializeField] private UiButton _btnChatOpenerIcon;

    [Header("mini chat")]
    [SerializeField] private Text _textUserName;
    [SerializeField] private Text _textUserRank;
    [SerializeField] private GameObject _chatPannelObject;

    private void Awake()
    {
        _inputfieldCustom.Init();
        _inputfieldCustom.AddListener(OnEndEdit);

        // 빠른 채팅 버튼 초기화
        for (int i = 0; i < _quickMsgParent.childCount; i++)
        {
            var child = _quickMsgParent.GetChild(i);
            child.GetComponent<Button>().onClick.AddListener(() => { OnPressedBtnQuickMsg(child); });
            // A button's sibling index is later used to index _quickMsgList, so this list follows
            // the child order, and a press sends the button's label text.
            _quickMsgList.Add(child.GetComponentInChildren<Text>().text);
        }

        _btnChatOpener.AddListener = OnPressedBtnOpenChatPannel;
        _btnChatOpenerIcon.AddListener = OnPressedBtnOpenChatPannel;

        aOnUpdateWinner = SetMsgFromShowdown;
        _originPositionOfContents = _contents.localPosition.y;
    }

    private void OnEnable()
    {
        _isMyTurn = false;
        TableManager._eMyTurnListener += OnListenerMyTurn;
        ChatManager.eMsgListener += MsgListener;
    }

    private void OnDisable()
    {
        TableManager._eMyTurnListener -= OnListenerMyTurn;
        ChatManager.eMsgListener -= MsgListener;
    }

    /// <summary>
    /// 메세지 이벤트감지
    /// </summary>
    /// <param name="name"></param>
    /// <param name="msg"></param>
    private void MsgListener(string name, string msg)
    {
        var chatGo = Instantiate(_templetChat);
        chatGo.transform.SetParent(_contents);
        chatGo.transform.localScale = Vector3.one;
        // The shared builder is emptied first because SetMsgFromShowdown writes to it too.
        _builder.Remove(0, _builder.Length);

        // 내가친 채팅메시지일 때(색 표시위하여)
        if (name.Equals(DataManager.instance.mMyInfo.name))
        {
            // The local player's own name is colored; an empty name, used by the fallback showdown
            // line, prints only the text.
            _builder.Append("<color=#44d4ff>")
                .Append(name).Append("</color>").Append(" : ").Append(msg);
        }
        // 이름이 없는 메시지일 때
        else if (name.Equals(string.Empty))
        {
            _builder.Append(msg);
        }
        // 다른사람이 친채팅 메시지일 때
        else
        {
            _builder.Append(name).Append(" : ").Append(msg);
        }

        chatGo.transform.Find("textMsg").GetComponent<Text>().text = _builder.ToString();
        chatGo.SetActive(true);

        _textUserName.text = _builder.ToString();
        _chatList.Add(chatGo);

        if (_contents.gameObject.activeInHierarchy)
        {
            // Scrolling is adjusted 0.1 seconds later and only while the rows are active in the
            // hierarchy; Invoke looks the method up by name, so renaming SetChatPanelPosition
            // breaks this.
            Invoke("SetChatPanelPosition", 0.1f);
        }
    }

    private void SetMsgFromShowdown(string name, string betChips, int handRank, string winnsCard)
    {
        _builder.Remove(0, _builder.Length);
        _builder.Append(name).Append(" wins ").Append(betChips).Append(" with ")
            .Append("<color=#44D4FFFF>").Append(DataDIc.GetRankText(handRank, true))
            .Append("</color> ");

        _textUserName.text = _builder.ToString();
        // The panel row gets the same text with newlines removed, while the mini label keeps them.
        SetMsgWinnerOriginChatPannel(name, betChips, _builder.ToString().Replace("\n", string.Empty), winnsCard);
    }

    /// <summary>
    /// 채팅패널에 표시되는 메세지
    /// </summary>
    /// <param name="name"></param>
    /// <param name="betChips"></param>
    /// <param name="commonString"></param>
    /// <param name="winnsCard"></param>
    private void SetMsgWinnerOriginChatPannel(string name, string betChips, string commonString, string winnsCard)
    {
        var chatGo = Instantiate(_templetWins);
        chatGo.transform.SetParent(_contents);
        chatGo.transform.localScale = Vector3.one;

        _winnerCardList.Clear();
        var isError = false;
        // Cards arrive as "rank/symbol" integer pairs joined by '_', so "12/3_5/1" gives two
        // cards; a non-numeric part makes int.Parse throw, as does a pair without '/'.
        var arrStrWinCard = winnsCard.Split('_');
        foreach (var VARIABLE in arrStrWinCard)
        {
            var arrStrSingleCard = VARIABLE.Split('/');
            RANK curCardRank = (RANK) int.Parse(arrStrSingleCard[0]);
            CARD_SYMBOL curCardSymbol = (CARD_SYMBOL) int.Parse(arrStrSingleCard[1]);
            var spritePath = Card.GetFileNameWithPath(curCardSymbol, curCardRank, true);

            // A single card whose path comes back as "err" stops the loop and discards the whole
            // set.
            if (!spritePath.Equals("err"))
            {
                _winnerCardList.Add(Resources.Load(spritePath, typeof(Sprite)) as Sprite);
            }
            else
            {
                isError = true;
                break;
            }
        }

        if (!isError)
        {
            for (int i = 0; i < _winnerCardList.Count; i++)
            {
                // The template's Cards child must have at least as many children as there are
                // parsed cards.
                var child = chatGo.transform.Find("Cards").GetChild(i).transform;
                var cardImg = child.GetComponent<Image>();
                cardImg.sprite = _winnerCardList[i];
            }

            chatGo.transform.Find("textMsg").GetComponent<Text>().text = commonString;
            chatGo.SetActive(true);
            _chatList.Add(chatGo);
            Invoke("SetChatPanelPosition", 0.1f);
        }
        else // winners particial have invalid card data.
        {
            // Fallback: the card row is destroyed, a nameless line is posted through MsgListener,
            // and the rank label is cleared.
            Destroy(chatGo);
            MsgListener("", name + " wins " + betChips + " before showdown");
            _textUserRank.text = string.Empty;
        }
    }

    private void SetChatPanelPosition()
    {
        // With five rows or fewer, the content stays where it is.
        if (_chatList.Count <= 5)
        {
            return;
        }

        float totalHeight = 0;
        float rowHeight = _scrollview.sizeDelta.y;
        for (int i = 0; i < _chatList.Count; i++)
        {
            totalHeight += _chatList[i].GetComponent<RectTransform>().sizeDelta.y;
        }

        float subtractedHeght = rowHeight - totalHeight;

        // 컨텐츠 하단의 여백
        if (subtractedHeght < 0)
        {
            // The content moves up by the overflow: a 500-high view with rows totalling 620 puts
            // the content at y = 120, and x and z become 0.
            _contentsTrans.localPosition = Vector3.up * Mathf.Abs(subtractedHeght);
        }
    }

    private void OnPressedBtnOpenChatPannel()
    {
        // Opening the panel re-enables sending, even during a turn.
        _isMyTurn = false;
        SetChatPanelPosition();
        // The draft parked when the turn began is restored once, then cleared at the end.
        _inputField.text = _storedMsg.Equals(string.Empty) ? string.Empty : _storedMsg;

        _chatPannelObject.SetActive(true);
        for (int i = 0; i < _chatList.Count; i++)
        {
            _chatList[i].SetActive(true);
        }

        _storedMsg = string.Empty;
    }

    private void OnPressedBtnQuickMsg(Transform selectedTransform)
    {
        var siblingIndex = selectedTransform.GetSiblingIndex();
        ServerManager.instance.CHAT_REQ(_quickMsgList[siblingIndex]);
    }

    // 채팅 전송 버튼 클릭
    private void OnEndEdit(string value)
    {
        // Text entered during your turn, or nothing, is not sent, and the field keeps it.
        if (_isMyTurn || value.Equals(string.Empty))
            return;
        ServerManager.instance.CHAT_REQ(value);
        // The field is cleared only after a request is sent, so blocked text stays in it.
        _inputField.text = string.Empty;
    }

    // 턴이 바뀔 때마다
    private void OnListenerMyTurn(bool isMyTrun)
    {
        _isMyTurn = isMyTrun;
        if (isMyTrun)
        {
            _chatPannelObject.SetActive(false);
            // Unsent text is parked here so that reopening the panel can restore it.
            _storedMsg = _inputField.text;
        }
    }
}
