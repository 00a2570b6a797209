// Stand-in for the Unity engine: UnityEngine.SceneManagement (loading only records the scene's name; the host builds it).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.loadedLevelName = sceneName; }
    }
}
