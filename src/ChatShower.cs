/*
 * Shows a chat message as a speech bubble in pages of up to three lines of fifteen characters,
 * each page visible for two seconds. InitMsg binds the Text and its grandparent root, CheckMsg
 * splits the message into pages held in a queue, and ShowMsg runs a coroutine that shows one page,
 * waits, hides the root and calls ShowMsg again until the queue is empty. Calling InitMsg again
 * drops any pages still queued and restarts the cycle with the new message.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ChatShower : MonoBehaviour
{
    private const int MAX_LINE = 3;
    private const int MAX_WORD = 15;

    private Coroutine _corChatTimer;
    private Text _textChat;
    private GameObject _objTextChatRoot;
    private Queue<string> _msgQueue = new Queue<string>();
    private StringBuilder _builderMsg = new StringBuilder();

    public void InitMsg(Text textChat, string msg)
    {
        _textChat = textChat;
        // The object shown and hidden is the text's grandparent, so the Text must sit exactly two
        // levels below that root.
        _objTextChatRoot = _textChat.transform.parent.parent.gameObject;
        CheckMsg(msg);
        ShowMsg();
    }

    private void ShowMsg()
    {
        // 돌고있는코루틴
        if (_corChatTimer != null)
        {
            StopCoroutine(_corChatTimer);
            _corChatTimer = null;
        }

        // Only one display coroutine runs at a time; the old one is stopped first so pages of a
        // previous message do not interleave with the new ones.
        _corChatTimer = StartCoroutine(StartChatDisplay());
    }

    private void CheckMsg(string msg)
    {
        if (_msgQueue.Count != 0)
        {
            _msgQueue.Clear();
        }

        var totalMsgLength = msg.Length;
        if (totalMsgLength <= MAX_WORD)
        {
            EnqueueMsg(msg);
            return;
        }

        var totalMsg = msg;
        // Newlines go in at indices 15, 30, ... of the growing string; a 40-character message gets
        // 2 of them and so splits into 3 segments.
        var wrapCount = totalMsgLength / MAX_WORD;
        for (int i = 0; i < wrapCount; i++)
        {
            var insertCnt = MAX_WORD * (i + 1);
            totalMsg = totalMsg.Insert(insertCnt, "\n");
        }

        var lineCount = wrapCount / MAX_LINE;
        var msgArr = totalMsg.Split('\n');

        _builderMsg.Remove(0, _builderMsg.Length);
        for (int i = 1; i <= msgArr.Length; i++)
        {
            _builderMsg.Append(msgArr[i - 1]).Append("\n");

            // Every third segment closes a page: its trailing newline is cut and the page queued,
            // and EnqueueMsg empties the builder. For example, 7 segments give pages of 3, 3 and 1
            // lines.
            if ((i % MAX_LINE) == 0)
            {
                _builderMsg.Remove(_builderMsg.Length - 1, 1);
                EnqueueMsg(_builderMsg.ToString());
            }
        }

        // Fewer than three leftover lines are queued as a last page, keeping their trailing
        // newline.
        if (_builderMsg.Length != 0)
        {
            EnqueueMsg(_builderMsg.ToString());
        }
    }

    private void EnqueueMsg(string msg)
    {
        _msgQueue.Enqueue(msg);
        _builderMsg.Remove(0, _builderMsg.Length);
    }

    private IEnumerator StartChatDisplay()
    {
        if (_msgQueue.Count > 0)
        {
            _objTextChatRoot.SetActive(true);
            _textChat.text = _msgQueue.Dequeue();
        }
        else
        {
            _objTextChatRoot.SetActive(false);
            yield break;
        }

        yield return new WaitForSeconds(2);
        _objTextChatRoot.SetActive(false);
        ShowMsg();
    }
}
