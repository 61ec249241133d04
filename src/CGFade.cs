using UnityEngine;

/// <summary>
/// Fades a popup through its CanvasGroup. iTween's ValueTo reaches OnFade by name each step.
/// </summary>
public class CGFade : MonoBehaviour
{
    CanvasGroup _canvasGroup;

    public void SetAlpha(float alpha)
    {
        if (_canvasGroup == null)
            _canvasGroup = GetComponent<CanvasGroup>() != null ? GetComponent<CanvasGroup>() : gameObject.AddComponent<CanvasGroup>();
        _canvasGroup.alpha = alpha;
    }

    void OnFade(float alpha)
    {
        SetAlpha(alpha);
    }
}
