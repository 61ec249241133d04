/*
 * One emoticon choice inside a set. It loads its sprite by name from Resources under the Emoticon
 * folder, can be locked behind its "block" overlay, and reports its serialized index when pressed.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ViewEmoticonType : MonoBehaviour {
    [SerializeField]
    int _index = 0;

    Image _image;
    UiButton _btnSelf;
    CanvasGroup _group;
    GameObject _spriteBlock;

    System.Action<int> _onCompletLIstener;
    StringBuilder _builder = new StringBuilder();
    private const string path = "Emoticon/";

    public int GetSelectedIndex { get { return _index; } }
    public Sprite GetSprite { get { return _image.sprite; } }

    private void Awake() {
        _btnSelf = GetComponent<UiButton>();
        _group = GetComponent<CanvasGroup>();
        _spriteBlock = transform.Find("block").gameObject;
        _image = transform.transform.Find("Image").GetComponent<Image>();
        _btnSelf.AddListener = OnPressedBtnSelf;
    }

    public void InitWithLIstener(System.Action<int> onCompletLIstener) {
        _onCompletLIstener = onCompletLIstener;
    }

    public void InitWithSprite(string newSprite) {
        _builder.Remove(0, _builder.Length);
        _builder.Append(path).Append(newSprite);
        // Resources.Load returns null when no sprite exists at the path, which leaves the image
        // without a sprite.
        _image.sprite = Resources.Load(_builder.ToString(), typeof(Sprite)) as Sprite;
    }

    public void SetSpriteBlock(bool active) {
        // Locking also turns off input and raycasts, so a locked choice cannot be pressed.
        _group.interactable = !active;
        _group.blocksRaycasts = !active;
        _spriteBlock.SetActive(active);
    }

    private void OnPressedBtnSelf() {
        if (_onCompletLIstener != null) {
            _onCompletLIstener(_index);
        }
    }
}
