/*
 * After an optional delay, flips the target around Y with iTween, then drains its Time_limit image
 * fill and blends its color from start to end over dur seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class TestActiveTimer : MonoBehaviour {

    public GameObject target;
    public float startDelay;

    public Color start;
    public Color end;
    public float dur;
    public iTween.EaseType rotAnim;
    public float rotAnimDur;

	IEnumerator Start () {
        if (startDelay > 0)
            yield return new WaitForSeconds(startDelay);

        if (rotAnimDur > 0) {
            float hafDur = rotAnimDur / 2;
            iTween.RotateTo(target, iTween.Hash("rotation", new Vector3(0, 90, 0), "time", hafDur, "easetype", rotAnim));
            // Delayed by half the time so both turns run back to back: to 90 degrees on Y, then
            // home.
            iTween.RotateTo(target, iTween.Hash("rotation", Vector3.zero, "time", hafDur, "easetype", rotAnim, "delay", hafDur));
        }
        float time = 0;
        Image img = target.transform.Find("Time_limit").GetComponent<Image>();
        while (true) {
            yield return null;
            time += Time.deltaTime;
            // With dur 4, at 2 seconds p is 0.5, giving half fill.
            float p = time / dur;
            img.color = Color.Lerp(start, end, p);
            img.fillAmount = 1-p;
        }
    }
}
