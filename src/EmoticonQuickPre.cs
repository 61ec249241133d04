/*
 * Drives the row of quick emoticon slots at a table. While enabled it listens to table
 * notifications and emoticon selection changes: a showdown starts an animation of the slot parent
 * using the winner count, a new game hides the parent, and a selection change gives each slot a
 * new sprite and numeric id. Start gives the slots their starting ids.
 */
using System.Collections.Generic;
using DG.Tweening;
using CYDARIA.Packet;
using UnityEngine;
using UnityEngine.UI;

public class EmoticonQuickPre : MonoBehaviour
{
    public GameObject _quickEmosParent;
    public List<ViewEmoticonQuick> _emosQuickList = new List<ViewEmoticonQuick>();

    private bool isFirstLoad;

    private void OnEnable()
    {   
        TableManager.eNotiListener += OnListenerChangedState;
        ViewEmoticon.eOnChangedEmoticons += OnListenerChangeEmo;
    }

    private void OnDisable()
    {
        TableManager.eNotiListener -= OnListenerChangedState;
        ViewEmoticon.eOnChangedEmoticons -= OnListenerChangeEmo;

        // Tweens whose id is this object's instance id are killed so none keeps running on a
        // disabled object.
        DOTween.Kill(gameObject.GetInstanceID());
    }

    private void Start()
    {
        InitWithMonkey();
    }

    private void InitWithMonkey()
    {
        for (int i = 0; i < this._emosQuickList.Count; i++)
        {
            // Starting ids begin at 11: slot 0 gets 11, slot 1 gets 12, and each slot keeps the
            // sprite already on its own Image.
            _emosQuickList[i]
                .SetEmoticonQuick(this._emosQuickList[i].transform.GetComponent<Image>().sprite, 10 + (i + 1));
        }
    }

    private void OnListenerChangeEmo(List<ViewEmoticonType> currentEmotList, TypeEmoticon curType)
    {
        var intVal = (int) curType;
        for (int i = 0; i < currentEmotList.Count; i++)
        {
            // The id is type times ten plus the selected index, so type 2 with index 3 gives 23.
            // The slot list must be at least as long as the incoming list.
            _emosQuickList[i].SetEmoticonQuick(currentEmotList[i].GetSprite, (intVal * 10) + currentEmotList[i].GetSelectedIndex);
        }
    }

    private void OnListenerChangedState(uint key, object data)
    {
        if (key == SHOWDOWN_NOTI.Key)
        {
            var winnerCnt = DataManager.instance.GetWinnerCount();
            EffectManager.Instance.StartAnimation(new AniQuickEmoticon(_quickEmosParent.transform,
                _quickEmosParent.transform.localPosition, winnerCnt), TypeAnimation.ANI_CARD_SHOWDOWN);
        }
        else if (key == START_NEW_GAME_NOTI.Key)
        {
            _quickEmosParent.SetActive(false);
        }
    }
    
}
