/*
 * Reveals a bet panel with iTween. After an optional delay, the target canvas group fades in while
 * sliding 10 units down to its local origin, and cmd scales up from 0.7 to full size.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TMPro;

public class TestBet : MonoBehaviour {

    public float startDelay;
    public iTween.EaseType anim;
    public float dur;
    public CanvasGroup target;
    public GameObject cmd;
    public iTween.EaseType cmdAnim;
    public float cmdDur;

    IEnumerator Start () {
        // Hidden and offset before the delay so nothing shows early.
        target.gameObject.SetActive(true);
        target.alpha = 0;
        target.transform.localPosition = new Vector3(0, 10, 0);
        if(startDelay > 0)
			yield return new WaitForSeconds(startDelay);
        
        // iTween calls OnFadeAlpha by name on this object each update, so the method name must
        // match.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "OnFadeAlpha", "easetype", anim, "time", dur));
        iTween.MoveTo(target.gameObject, iTween.Hash("position", Vector3.zero, "time", dur, "easeType", anim, "islocal", true));

        float scale = 0.7f;
        cmd.SetActive(true);
        cmd.transform.localScale = new Vector3(scale, scale, scale);
        iTween.ScaleTo(cmd, 
            iTween.Hash("scale", Vector3.one, "time", cmdDur, "easetype", cmdAnim));
    }

    void OnFadeAlpha(float alpha)
    {
        target.alpha = alpha;
    }
}
