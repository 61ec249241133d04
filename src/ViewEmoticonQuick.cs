/*
 * Quick emoticon button: a caller sets its sprite and emoticon index, and pressing it sends that
 * index to the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewEmoticonQuick : MonoBehaviour {
    Image _sprite;
    int _selectedIndex;
    UiButton _btnConfirm;

    private void Awake() {
        if (_sprite == null) {
            Init();
        }
    }

    private void Init() {
        _sprite = GetComponent<Image>();
        _btnConfirm = GetComponent<UiButton>();
        _btnConfirm.AddListener = OnPressedBtnConfirm;
    }

    public void SetEmoticonQuick(Sprite newSprite, int selectedIndex) {
        // Lazy setup lets this run before Awake, for example while the object is still inactive.
        if (_sprite == null) {
            Init();
        }
        _sprite.sprite = newSprite;
        _selectedIndex = selectedIndex;
    }

    private void OnPressedBtnConfirm () {
        ServerManager.instance.EMOTOCON_REQ(_selectedIndex);
    }
}
