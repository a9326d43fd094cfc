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
		/// <summary>
		/// In this stub the platform is always LinuxPlayer and the editor and mobile flags are
		/// fixed, whatever machine runs it; Unity reports the real platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static string productName { get { return "Village Match"; } }
		public static string identifier { get { return "com.example.villagematch"; } }
		public static SystemLanguage systemLanguage { get { return Engine.SystemLanguage; } }
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return Engine.StreamingAssetsFolder; } }

		public static void OpenURL(string url) { Engine.Log("[OpenURL] " + url); }
		/// <summary>
		/// Quit only logs and sets a flag, which Engine.Run checks to stop stepping frames; Unity
		/// closes the player.
		/// </summary>
		public static void Quit() { Engine.Log("[Quit]"); Engine.QuitRequested = true; }

		public static int loadedLevel { get { return Engine.SceneIndex(Engine.ActiveScene); } }
		public static void LoadLevel(string name) { Engine.RequestScene(name, false, true); }
		public static void LoadLevel(int index) { LoadLevel(Engine.SceneName(index)); }
		public static void LoadLevelAdditive(string name) { Engine.RequestScene(name, true, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name, false, true); }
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
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path, null); }
		public static Object Load(string path, Type type) { return Engine.LoadResource(path, type); }
		public static T Load<T>(string path) where T : Object { return (T)Engine.LoadResource(path, typeof(T)); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
	}
}
