// Stand-in for UnityEngine.SceneManagement and UnityEngine.Serialization (Unity engine): scenes are host-registered builders loaded at the end of the frame.
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public GameObject[] GetRootGameObjects() { string n = name; return EngineHost.AllObjects().Where(g => g.scene == n && g.transform.parent == null).ToArray(); }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = EngineHost.ActiveSceneName };
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => EngineHost.LoadScene(sceneName, mode);
		public static bool UnloadScene(string sceneName) => EngineHost.UnloadScene(sceneName);
	}
}

namespace UnityEngine.Serialization { internal static class Namespace { } }
