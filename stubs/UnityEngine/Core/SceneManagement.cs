// Stand-in for the Unity engine (UnityEngine.SceneManagement). The game only names the namespace;
// scenes are built in code here, so nothing is loaded.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
