// Stand-in for UnityEngine.SceneManagement: a scene is a builder registered by the host (StandIn.Scenes).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() =>
            new Scene { name = Engine.activeScene, buildIndex = new System.Collections.Generic.List<string>(Engine.scenes.Keys).IndexOf(Engine.activeScene) };
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.LoadScene(sceneName);
    }
}
