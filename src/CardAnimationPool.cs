/*
 * Plays queued hand-card deal animations one at a time. Callers add card and target pairs with
 * EnQueue, then StartHandCardAnimation runs a coroutine that waits two seconds and afterwards
 * dequeues one entry per frame once at least HAND_CARD_DELAY seconds have passed. Each entry is
 * handed to EffectManager. After two animations per active user have started, the coroutine fires
 * the completion callback once and ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CYDARIA.Packet;
using DG.Tweening;

public class CardAnimationPool : MonoBehaviour {    

    /// <summary>
    /// One pending deal: the card transform to move and the transform it moves toward, with the
    /// player view carried alongside.
    /// </summary>
    public class CardAni
    {
        public ViewPlayer _vp;
        public Transform _card;
        public Transform _target;
        public CardAni(ViewPlayer vp, Transform card, Transform target)
        {
            this._vp = vp;
            this._card = card;
            this._target = target;
        }
    }

    public Queue<CardAni> _queueList = new Queue<CardAni>();

    private System.Action _onCompletetHnadCard;

    private Coroutine _corCardDealer;
    private const float HAND_CARD_DELAY = 0.2f;

    public void StartHandCardAnimation(int totalActiveUser, System.Action onCompletetHandcard)
    {
        // Stopping the previous coroutine keeps two deal loops from draining the same queue, and
        // the old callback is dropped because the field is overwritten next.
        if(_corCardDealer != null)
        {
            StopCoroutine(_corCardDealer);
            _corCardDealer = null;
        }

        this._onCompletetHnadCard = onCompletetHandcard;
        Debug.Log(" StartHandCardAnimation - active user count : " + totalActiveUser);
        _corCardDealer = StartCoroutine(this.DoCardAnimation(totalActiveUser));
    }

    private IEnumerator DoCardAnimation(int totalActiveUser)
    {
        yield return new WaitForSeconds(2);
        int checkCount = 0;
        bool isWait = false;
        float totalWaitTime = 0f;
        // Two cards per active user, so 4 users need 8 started animations before the loop ends. If
        // fewer entries are ever queued, the loop keeps waiting frame after frame.
        int totalCount = totalActiveUser * 2;

        while (true)
        {
            if (_queueList.Count != 0
                && totalWaitTime >= HAND_CARD_DELAY
                && !isWait)
            {
                isWait = true;
                totalWaitTime = 0f;
                CardAni ani = _queueList.Dequeue();
                // A null entry is dequeued but not counted, so it uses up a delay slot without
                // moving toward completion.
                if (ani != null)
                {
                    EffectManager.Instance.StartAnimation(new AniHandCard(ani._target, ani._card.transform), TypeAnimation.ANI_CARD_HAND);
                    checkCount++;
                }
                isWait = false;
            }
            // The timer keeps accumulating while the queue is empty, so the first entry after an
            // idle gap plays on the next frame.
            totalWaitTime += Time.deltaTime;
            if (checkCount >= totalCount)
            {
                if(this._onCompletetHnadCard != null)
                {
                    this._onCompletetHnadCard();
                    // Cleared after the call so the callback runs at most once per start.
                    this._onCompletetHnadCard = null;
                }
                Debug.Log("hand card complete");
                break;
            }
            yield return null;
        }
    }

    public void EnQueue(ViewPlayer vp, Transform card, Transform target)
    {
        _queueList.Enqueue(new CardAni(vp, card, target));
    }

}
