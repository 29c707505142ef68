// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the named scene is built by the
// host's builder at the end of the frame, after every object not kept by DontDestroyOnLoad is
// destroyed.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
