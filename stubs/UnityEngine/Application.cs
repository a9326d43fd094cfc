// Stand-in for UnityEngine.Application, SceneManagement, AsyncOperation and Resources: scenes are built by the host's
// registered builders (Engine.RegisterScene); Resources serves the host's registered prefabs and the files under
// src/Resources (TextAsset); persistentDataPath is a host option; OpenURL only prints the address.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = 60;
		public static bool runInBackground;
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static string productName { get { return "Village Match"; } }
		public static string identifier { get { return "com.example.villagematch"; } }
		public static string version { get { return "2.9"; } }
		public static SystemLanguage systemLanguage { get { return Engine.SystemLanguage; } }
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return Engine.StreamingAssetsFolder; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		public static void OpenURL(string url) { Engine.Log("[OpenURL] " + url); }
		public static void Quit() { Engine.Log("[Quit]"); Engine.QuitRequested = true; }

		public static int loadedLevel { get { return Engine.SceneIndex(Engine.ActiveScene); } }
		public static string loadedLevelName { get { return Engine.ActiveScene; } }
		public static void LoadLevel(string name) { Engine.RequestScene(name, false, true); }
		public static void LoadLevel(int index) { LoadLevel(Engine.SceneName(index)); }
		public static void LoadLevelAdditive(string name) { Engine.RequestScene(name, true, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name, false, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.RequestScene(name, true, true); }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		internal bool additive;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; }
		public int priority { get; set; }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object loaded;
		public Object asset { get { return loaded; } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path, null); }
		public static Object Load(string path, Type type) { return Engine.LoadResource(path, type); }
		public static T Load<T>(string path) where T : Object { return (T)Engine.LoadResource(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, null); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest { loaded = Engine.LoadResource(path, type), progress = 1f, isDone = true };
		}
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static void UnloadUnusedAssets() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get { return Engine.SceneIndex(name); } }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
		public static void LoadScene(string name) { Engine.RequestScene(name, false, true); }
		public static void LoadScene(string name, LoadSceneMode mode) { Engine.RequestScene(name, mode == LoadSceneMode.Additive, true); }
		public static AsyncOperation LoadSceneAsync(string name) { return Engine.RequestScene(name, false, true); }
	}
}
