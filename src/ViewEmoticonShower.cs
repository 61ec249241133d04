using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an emoticon sent by the seat for a few seconds. The code is set * 10 + slot (for
/// example 23), as EmoticonPre sends it, and names the sprite "Emoticon/ic_emo_02_03".
/// </summary>
public class ViewEmoticonShower : MonoBehaviour
{
    private const float SHOW_TIME = 3f;

    [SerializeField] Image _imgEmoticon;

    private Coroutine _corShow;

    public void SetEmoticons(int emoticonCode)
    {
        _imgEmoticon.sprite = Resources.Load<Sprite>("Emoticon/ic_emo_" + (emoticonCode / 10).ToString("00") + "_" + (emoticonCode % 10).ToString("00"));

        if (_corShow != null)
        {
            StopCoroutine(_corShow);
        }
        _corShow = StartCoroutine(ShowEmoticon());
    }

    IEnumerator ShowEmoticon()
    {
        _imgEmoticon.gameObject.SetActive(true);
        yield return new WaitForSeconds(SHOW_TIME);
        _imgEmoticon.gameObject.SetActive(false);
        _corShow = null;
    }
}
