/*
 * Tracks seven lobby replies by TypeProtocol. DoDataLoad lists the awaited types, subscribes
 * OnReceive to ServerManager's reply event and sends the seven requests. OnReceive strikes each
 * type off and reports a share of progress. Once the list is empty, it unsubscribes and runs the
 * completion callback.
 */
using System;
using System.Collections.Generic;
using CYDARIA.Packet;

/// <summary>
/// After lobby entry, asks for what the lobby shows on arrival (my info, tournaments, daily bonus,
/// store products, gifts, friends, daily ranking) and reports when every reply is in, advancing the
/// loading bar per reply.
/// </summary>
public class LoginLoadData : IReceive
{
    const float TOTAL_PROGRESS = 6f;

    List<TypeProtocol> _waitingList = new List<TypeProtocol>();
    float _progressPerData;
    Action _onCompleteDataLoad;
    Action<float> _onProgress;

    public void DoDataLoad(Action onComplete, Action<float> onProgress)
    {
        _onCompleteDataLoad = onComplete;
        _onProgress = onProgress;

        _waitingList.Clear();
        _waitingList.Add(TypeProtocol.GAME_STATUS);
        _waitingList.Add(TypeProtocol.TOURNAMENT_LIST);
        _waitingList.Add(TypeProtocol.BONUS_DAILY_INFO_RES);
        _waitingList.Add(TypeProtocol.STORE_PRODUCT_LIST_REQ);
        _waitingList.Add(TypeProtocol.GIFT_LIST_REQ);
        _waitingList.Add(TypeProtocol.FRIENDS_LIST_REQ);
        _waitingList.Add(TypeProtocol.DAILY_RANK_RES);
        // Each reply reports 6 / 7, about 0.857, as an increment, so the seven reports add up to
        // TOTAL_PROGRESS.
        _progressPerData = TOTAL_PROGRESS / _waitingList.Count;

        // Removing before adding keeps a single subscription when DoDataLoad runs again.
        // Subscribing before the requests go out means no reply raised in the meantime is missed.
        ServerManager.instance._eReceiveResData -= OnReceive;
        ServerManager.instance._eReceiveResData += OnReceive;

        ServerManager.instance.GET_MYINFOR_REQ();
        ServerManager.instance.TOURNAMENT_LIST_REQ();
        ServerManager.instance.GET_DAILY_BONUS_INFO_REQ();
        ServerManager.instance.GET_PRODUCT_LIST_REQ(STORE_TYPE.STORE_TYPE_NORMAL);
        ServerManager.instance.GET_GIFT_LIST_REQ();
        ServerManager.instance.GET_FRIEND_LIST_REQ();
        ServerManager.instance.GET_DAILY_RANKING_REQ(0);
    }

    public void OnReceive(TypeProtocol receiveType)
    {
        // Remove takes out one entry and returns false for a type not awaited or already received,
        // so duplicate and unrelated replies advance nothing.
        if (!_waitingList.Remove(receiveType))
        {
            return;
        }

        if (_onProgress != null)
        {
            _onProgress(_progressPerData);
        }

        if (_waitingList.Count == 0)
        {
            ServerManager.instance._eReceiveResData -= OnReceive;

            if (_onCompleteDataLoad != null)
            {
                _onCompleteDataLoad();
            }
        }
    }
}
