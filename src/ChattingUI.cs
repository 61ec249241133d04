/*
 * Shows a chat panel on demand and hides it when its title-bar Close child is clicked.
 */
using UnityEngine;

public class ChattingUI : MonoBehaviour
{
  private void Awake()
  {
    // Runs once on first activation and adds a fresh Button to Close; a missing child throws.
    transform.Find("bg_minipop_title/Close").gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClose);
  }

  public void Show()
  {
    gameObject.SetActive(true);
  }

  private void OnClose()
  {
    gameObject.SetActive(false);
  }
}
