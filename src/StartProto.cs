/*
 * Start screen. Awake sets a full-screen resolution 320 wide, with the height scaled to keep the
 * screen's aspect ratio, and keeps the device awake. Start adds buttons that store a player count
 * of 4, 5 or 9 in Prototype.PlayerAmount and then load the Porker_in scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartProto : MonoBehaviour
{
	public Transform root;

	public StartProto()
	{

	}

	void Awake()
	{
		// E.g. a 1080x1920 screen gives 320/1080 * 1920 ≈ 568.9, which is truncated to 568.
		float fWidth = 320.0f / (float)Screen.width;
		float fHeight = ((float)Screen.height * fWidth);

		Screen.SetResolution(320, (int)fHeight, true);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start()
	{
		Transform tr = root.Find("Btn_4");
		tr.gameObject.AddComponent<Button>().onClick.AddListener(OnClick4);
		tr = root.Find("Btn_5");
		tr.gameObject.AddComponent<Button>().onClick.AddListener(OnClick5);
		tr = root.Find("Btn_9");
		tr.gameObject.AddComponent<Button>().onClick.AddListener(OnClick9);
	}

	void OnClick4()
	{
		Prototype.PlayerAmount = 4;
		SceneManager.LoadScene("Porker_in");
	}

	void OnClick5()
	{
		Prototype.PlayerAmount = 5;
		SceneManager.LoadScene("Porker_in");
	}

	void OnClick9()
	{
		Prototype.PlayerAmount = 9;
		SceneManager.LoadScene("Porker_in");
	}
}
