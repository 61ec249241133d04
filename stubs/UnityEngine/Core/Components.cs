// Stands in for the Unity engine: plain components (Camera, CanvasGroup, Animator, SpriteRenderer, Rigidbody).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // Ignores tags and the enabled flag and returns the first Camera found under the
                // roots, where Unity wants an enabled camera tagged MainCamera.
                foreach (var root in Engine.Roots)
                    if (root.GetComponentInChildren<Camera>() is Camera c) return c;
                return null;
            }
        }
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public sealed class Animator : Behaviour
    {
        [SerializeField] string m_State;
        public void Play(string stateName) { m_State = stateName; }
    }

    public sealed class SpriteRenderer : Component
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public sealed class Rigidbody : Component { }
}
