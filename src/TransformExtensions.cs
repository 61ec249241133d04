using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// The window a view belongs to: the nearest of itself and its ancestors holding a UiWindow,
    /// else the top of its hierarchy.
    /// </summary>
    public static Transform FindParent(this Transform transform)
    {
        Transform parent = transform;
        while (parent.parent != null && parent.GetComponent<UiWindow>() == null)
        {
            parent = parent.parent;
        }
        return parent;
    }
}
