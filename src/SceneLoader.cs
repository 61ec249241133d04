using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scenes named after TypeScene, owns the loading indicator shown over every scene,
/// and reports application pauses. Lives for the whole run; a copy in a reloaded scene removes
/// itself.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    public static SceneLoader Instance { get; private set; }

    [SerializeField] ViewIndicator _indicator;

    /// <summary>
    /// AI_MODE: the user's seat is played for them and the table's popups stay closed.
    /// TEST_MODE: the daily ranking prize is faked on this side.
    /// </summary>
    public bool AI_MODE;
    public bool TEST_MODE;

    /// <summary>
    /// (isPause, seconds paused): the seconds are given on resume, 0 when pausing.
    /// </summary>
    public event Action<bool, float> _eOnPause;

    TypeScene _currentScene = TypeScene.Intro;
    float _pausedTime;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        SetIndicator(false);
    }

    /// <summary>
    /// Sets GameData.CurrentScene to the scene (a tournament keeps Tournament while its table
    /// loads in Game) before the scene's objects wake, then runs onLoaded once they have started.
    /// </summary>
    public void LoadScene(TypeScene scene, Action onLoaded = null)
    {
        if (!(scene == TypeScene.Game && GameData.CurrentScene == TypeScene.Tournament))
        {
            GameData.CurrentScene = scene;
        }
        _currentScene = scene;

        StartCoroutine(CoLoadScene(scene, onLoaded));
    }

    IEnumerator CoLoadScene(TypeScene scene, Action onLoaded)
    {
        SetIndicator(true);
        SceneManager.LoadScene(scene.ToString());

        yield return null;

        SetIndicator(false);
        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    public TypeScene CurrentSene()
    {
        return _currentScene;
    }

    public void SetIndicator(bool isActive)
    {
        _indicator.gameObject.SetActive(isActive);
    }

    private void OnApplicationPause(bool isPause)
    {
        float pausedSeconds = 0f;
        if (isPause)
        {
            _pausedTime = Time.realtimeSinceStartup;
        }
        else
        {
            pausedSeconds = Time.realtimeSinceStartup - _pausedTime;
        }

        if (_eOnPause != null)
        {
            _eOnPause(isPause, pausedSeconds);
        }
    }
}
