/*
 * Tab button for an emoticon set: a press reports the object's name to the listener, and
 * SetBlockSprite shows or hides its "block" child overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewEmoticonTab : MonoBehaviour {
    UiButton _btnSelf;
    Image _imageEmoticon;
    GameObject _spriteBlock;

    System.Action<string> _onCompletListener;

    private void Awake() {
        _btnSelf = GetComponent<UiButton>();
        _imageEmoticon = GetComponent<Image>();
        _btnSelf.AddListener = OnPressedBtnEmoticons;
        _spriteBlock = transform.Find("block").gameObject;
    }

    public void InitWIthListener(System.Action<string> onCompletListener) {
        _onCompletListener = onCompletListener;
    }

    public void SetBlockSprite(bool active) {
        _spriteBlock.SetActive(active);
    }

    public void OnPressedBtnEmoticons() {
        if (_onCompletListener != null) {
            // The receiver matches this name against its tab names, so renaming the object changes
            // which set is picked.
            _onCompletListener(transform.name);
        }
    }
}
