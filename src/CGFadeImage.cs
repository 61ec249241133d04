using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the Image on this object. iTween's ValueTo reaches OnFade by name each step.
/// </summary>
public class CGFadeImage : MonoBehaviour
{
    void OnFade(float alpha)
    {
        Image image = GetComponent<Image>();
        Color c = image.color;
        c.a = alpha;
        image.color = c;
    }
}
