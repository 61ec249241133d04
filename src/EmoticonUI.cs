/*
 * Plays a short frame animation in the child Image. Play sets the sprite name prefix, shows frame
 * 00 and starts a coroutine that advances one frame every 1/15 second, loading each frame from
 * Resources. It hides the object after the last frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EmoticonUI : MonoBehaviour
{
    private Image image;

    private string file = string.Empty;
    private int currentIndex;

	public EmoticonUI()
	{
	
	}

	void Awake()
	{
        image = transform.Find("Image").GetComponent<Image>();
	}

    private void UpdateImage()
    {
        // The frame name joins the prefix and a two-digit index, e.g. FINAL_smile at index 3 loads
        // Emoticon/FINAL_smile03.
        image.sprite = Resources.Load<Sprite>("Emoticon/" + file + currentIndex.ToString("00"));
    }

    public void Play(string f)
    {
        gameObject.SetActive(true);
        file = f;

        currentIndex = 0;
        UpdateImage();
        StartCoroutine(CoroutineUpdate());
    }

    IEnumerator CoroutineUpdate()
    {
        float frame = (1.0f / 15.0f);

        while (true)
        {
            yield return new WaitForSeconds(frame);

            currentIndex++;
            // Frames 00 through 16 are shown, 17 in all; the loop exits on 17 before loading it.
            if (currentIndex > 16)
            {
                break;
            }

            UpdateImage();
        }

        gameObject.SetActive(false);
    }
}
