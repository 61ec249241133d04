/*
 * Popup with five emoticon buttons and a close button. Awake adds the click handlers at runtime.
 * Show activates the popup and stores the EmoticonUI that will play the choice. Each item handler
 * plays one named animation on that EmoticonUI and then closes the popup, so Show must run before
 * any item is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmoticonListUI : MonoBehaviour
{
    private EmoticonUI ui;

	public EmoticonListUI()
	{
	
	}

	void Awake()
	{
		// Button components are added here rather than expected on the objects, so only children
		// named Item1 to Item5 and bg_minipop_title/Close need to exist.
		transform.Find("Item1").gameObject.AddComponent<Button>().onClick.AddListener(OnClickItem1);
        transform.Find("Item2").gameObject.AddComponent<Button>().onClick.AddListener(OnClickItem2);
        transform.Find("Item3").gameObject.AddComponent<Button>().onClick.AddListener(OnClickItem3);
        transform.Find("Item4").gameObject.AddComponent<Button>().onClick.AddListener(OnClickItem4);
        transform.Find("Item5").gameObject.AddComponent<Button>().onClick.AddListener(OnClickItem5);
		transform.Find("bg_minipop_title/Close").gameObject.AddComponent<Button>().onClick.AddListener(OnClose);
	}

    public void Show(EmoticonUI _ui)
    {
        gameObject.SetActive(true);
        ui = _ui;
    }

    /// <summary>
    /// Item handlers call this after playing, so the stored EmoticonUI is dropped each time and the
    /// next Show has to supply it again.
    /// </summary>
    private void OnClose()
    {
        ui = null;
        gameObject.SetActive(false);
    }

    void OnClickItem1()
    {
        ui.Play("FINAL_smile");
        OnClose();
    }

    void OnClickItem2()
    {
        ui.Play("FINAL_omg");
        OnClose();
    }

    void OnClickItem3()
    {
        ui.Play("FINAL_sad");
        OnClose();
    }

    void OnClickItem4()
    {
        ui.Play("FINAL_angry");
        OnClose();
    }

    void OnClickItem5()
    {
        ui.Play("FINAL_mental");
        OnClose();
    }
}
