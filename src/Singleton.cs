using UnityEngine;

/// <summary>
/// One instance of T for the whole run: the first one awake (or the one Instance creates when
/// none exists) is kept across scene loads; a later copy removes itself.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }

    protected void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            return;
        }
        _instance = this as T;
        DontDestroyOnLoad(gameObject);
    }
}
