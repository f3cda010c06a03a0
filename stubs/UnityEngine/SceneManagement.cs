// Stand-in for UnityEngine.SceneManagement and UnityEngine.Serialization (Unity engine): scenes are host-registered builders loaded at the end of the frame.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex => EngineHost.sceneOrder.IndexOf(name);
		public bool isLoaded => EngineHost.loadedScenes.Contains(name);
		public GameObject[] GetRootGameObjects() { string n = name; return EngineHost.AllObjects().Where(g => g.scene == n && g.transform.parent == null).ToArray(); }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = EngineHost.ActiveSceneName };
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => EngineHost.LoadScene(sceneName, mode);
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= EngineHost.sceneOrder.Count) Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
			else EngineHost.LoadScene(EngineHost.sceneOrder[sceneBuildIndex], mode);
		}
		public static bool UnloadScene(string sceneName) => EngineHost.UnloadScene(sceneName);
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute
	{
		public string oldName { get; }
		public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
	}
}
