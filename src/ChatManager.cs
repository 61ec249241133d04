/*
 * Routes incoming chat packets by key. Awake installs DoListener as the static aChatListener,
 * which decodes each packet as VIDEO_CHAT_START_NOTI or CHAT_NOTI. A video-chat notice with err 0
 * calls VideoChatFacade.Call, and a chat notice with err 0 raises eMsgListener with the sender
 * name and message.
 */
using CYDARIA.Packet;
using System;
using UnityEngine;

public class ChatManager : MonoBehaviour {
    
    public static event System.Action<string, string> eMsgListener;
    public static System.Action<uint, uint, byte[]> aChatListener;    

    void Awake()
    {
        // Assigned rather than added, so the most recently awakened instance is the one that
        // receives packets.
        aChatListener = DoListener;
    }

    private void DoListener(uint key, uint cmd, byte[] stream)
    {        
        // Keys other than these two are ignored.
        if (key.Equals(CYDARIA.Packet.VIDEO_CHAT_START_NOTI.Key))
        {
            VIDEO_CHAT_NOTI(cmd, stream);            
        }
        else if (key.Equals(CYDARIA.Packet.CHAT_NOTI.Key))
        {
            CHAT_NOTI(cmd, stream);
        }
    }


    private void VIDEO_CHAT_NOTI(uint cmd, byte[] stream)
    {
        VIDEO_CHAT_START_NOTI res = new VIDEO_CHAT_START_NOTI();
        res.Decode(stream, 0);
        if (res.err == 0)
        {
            VideoChatFacade.Call();
        }
    }

    private void CHAT_NOTI(uint cmd, byte[] stream)
    {
        CHAT_NOTI res = new CHAT_NOTI();
        res.Decode(stream, 0);
        if(res.err == 0)
        {
            eMsgListener(res.name, res.msg);
        }
    }
}
