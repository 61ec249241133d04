// Stands in for the Unity engine: SceneManager; a load takes effect at the start of the next frame, like Unity's.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.PendingScene = sceneName;
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Engine.SceneOrder.Count) Engine.PendingScene = Engine.SceneOrder[sceneBuildIndex];
            else Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded.");
        }
    }
}
