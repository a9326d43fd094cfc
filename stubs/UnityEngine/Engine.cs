// Stand-in for the Unity player loop: a plain, single-threaded engine with no renderer. It keeps the live objects,
// calls the Unity messages by name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy)
// in Unity's order, runs coroutines, Invoke, deferred Destroy and scene loads, and isolates each message's exception
// as Unity does. The host (host/) drives it frame by frame with Step(); tests call Reset() between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const string PersistentScene = "DontDestroyOnLoad";

		/// <summary>Raised once a frame after Update and the coroutines, before LateUpdate (tweens run here).</summary>
		public static event Action Tick;
		/// <summary>Raised by Reset: stand-ins clear their static state.</summary>
		public static event Action Resetting;
		/// <summary>Where log lines go (standard output unless the host or a test points it elsewhere).</summary>
		public static Action<string> Output = Console.WriteLine;
		public static void Log(string line) { Output(line); }

		public static string PersistentDataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "data");
		public static string ResourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string StreamingAssetsFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		public static bool QuitRequested;
		public static string ActiveScene = "";

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly HashSet<GameObject> live = new HashSet<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, TextAsset> fileResources = new Dictionary<string, TextAsset>();
		static int suspended;
		static string buildingScene;

		class Invocation { public MonoBehaviour owner; public string name; public float time; public int frame; }

		// ---------------------------------------------------------------- objects and lifecycle

		internal static void Register(GameObject go)
		{
			go.scene = buildingScene ?? ActiveScene;
			objects.Add(go);
			live.Add(go);
		}
		internal static bool IsLive(GameObject go) { return live.Contains(go); }
		/// <summary>The scene that holds the object's root (PersistentScene once kept by DontDestroyOnLoad).</summary>
		public static string SceneOf(GameObject go) { return go.transform.root.gameObject.scene; }
		internal static List<GameObject> LiveGameObjects() { return new List<GameObject>(objects); }
		internal static IEnumerable<Object> LiveObjectsOfType(Type t)
		{
			foreach (GameObject go in LiveGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (t.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray()) if (t.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		/// <summary>While suspended (scene building, Instantiate), new components wait for Awake until Resume.</summary>
		public static void Suspend() { suspended++; }
		public static void Resume()
		{
			if (--suspended > 0) return;
			List<Component> pending = new List<Component>(pendingAwake);
			pendingAwake.Clear();
			foreach (Component c in pending)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed || b.awoken || !IsLive(b.gameObject) || !b.gameObject.activeInHierarchy) continue;
				AwakeAndEnable(b);
			}
		}

		/// <summary>Keeps a GameObject tree as a prefab asset: out of the scene, never awake, served by Resources.Load.</summary>
		public static void RegisterPrefab(string name, GameObject prefab)
		{
			foreach (Transform t in prefab.transform.SelfAndDescendants())
			{
				GameObject go = t.gameObject;
				live.Remove(go);
				objects.Remove(go);
				go.scene = null;
				foreach (Component c in go.components) { pendingAwake.Remove(c); if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c); }
			}
			prefab.name = name.Substring(name.LastIndexOf('/') + 1);
			resources[name] = prefab;
		}
		public static void RegisterResource(string name, Object asset) { resources[name] = asset; }

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !IsLive(c.gameObject)) return;
			behaviours.Add(b);
			if (suspended > 0) pendingAwake.Add(c);
			else if (c.gameObject.activeInHierarchy) AwakeAndEnable(b);
		}

		static void AwakeAndEnable(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
			if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) EnableBehaviour(b);
		}

		internal static void EnableBehaviour(MonoBehaviour b)
		{
			b.enabledCalled = true;
			if (!b.started && !startQueue.Contains(b)) startQueue.Add(b);
			Call(b, "OnEnable");
		}
		internal static void DisableBehaviour(MonoBehaviour b)
		{
			if (!b.enabledCalled) return;
			b.enabledCalled = false;
			Call(b, "OnDisable");
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is ParticleSystem && ((ParticleSystem)c).playOnAwake) ((ParticleSystem)c).Play();
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed || !go.activeInHierarchy) continue;
				if (!b.awoken)
				{
					if (suspended > 0 && pendingAwake.Contains(b)) continue;
					AwakeAndEnable(b);
				}
				else if (b.enabled && !b.enabledCalled) EnableBehaviour(b);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				StopCoroutines(b, x => true);
				if (b.awoken) DisableBehaviour(b);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			if (!IsLive(go)) return;
			bool now = go.activeInHierarchy;
			if (now && !wasActive) Activate(go);
			else if (!now && wasActive) Deactivate(go);
		}

		// Unity gives a new component's serialized fields their defaults: "" for strings, empty lists and arrays, and a
		// new instance of each [Serializable] class.
		internal static void FillSerializedDefaults(object target) { FillDefaults(target, 0); }
		static void FillDefaults(object target, int depth)
		{
			if (depth > 7) return;
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (f.GetValue(target) != null) continue;
					object v = DefaultFor(f.FieldType);
					if (v == null) continue;
					f.SetValue(target, v);
					if (!(v is string) && !(v is IList)) FillDefaults(v, depth + 1);
				}
			}
		}
		static object DefaultFor(Type t)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && t.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(t);
			return null;
		}

		// ---------------------------------------------------------------- messages

		static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> methodCache = new Dictionary<Tuple<Type, string>, MethodInfo[]>();

		static MethodInfo[] FindMethods(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}
		/// <summary>The method a message or a coroutine/Invoke by name reaches (parameterless first).</summary>
		public static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo[] all = FindMethods(type, name);
			foreach (MethodInfo m in all) if (m.GetParameters().Length == 0) return m;
			return all.Length > 0 ? all[0] : null;
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		/// <summary>Calls a parameterless Unity message if the component has it; an IEnumerator result runs as a coroutine.</summary>
		internal static void Call(MonoBehaviour b, string message)
		{
			MethodInfo m = null;
			foreach (MethodInfo x in FindMethods(b.GetType(), message)) if (x.GetParameters().Length == 0) { m = x; break; }
			if (m == null) return;
			IEnumerator routine = Invoke(b, m, null) as IEnumerator;
			if (routine != null && !b.destroyed) StartCoroutine(b, routine, message);
		}

		/// <summary>SendMessage to every script of an active object; a receiver may take the value or no parameter.</summary>
		internal static bool SendMessageTo(GameObject go, string method, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				MethodInfo[] all = FindMethods(b.GetType(), method);
				if (all.Length == 0) continue;
				MethodInfo pick = null;
				foreach (MethodInfo m in all)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { pick = m; break; }
				}
				if (pick == null) foreach (MethodInfo m in all) if (m.GetParameters().Length == 0) { pick = m; break; }
				any = true;
				if (pick == null)
				{
					Debug.LogError("Failed to call function " + method + " of class " + b.GetType().Name + ": its parameters do not match.");
					continue;
				}
				object r = Invoke(b, pick, pick.GetParameters().Length == 1 ? new object[] { value } : null);
				if (r is IEnumerator && !b.destroyed) StartCoroutine(b, (IEnumerator)r, method);
			}
			return any;
		}

		// ---------------------------------------------------------------- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy || !IsLive(owner.gameObject))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.waitFor = null; c.resumeTime = float.MinValue;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || c.done) { Finish(c); return; }
			object y = c.routine.Current;
			c.resumeFrame = Time.frameCount + 1;
			// Any other yielded value resumes in the next frame's coroutine pass after Update. In
			// Unity, some instructions, such as WaitForEndOfFrame, resume at other points of the
			// frame.
			if (y is WaitForSeconds) c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine || y is AsyncOperation) c.waitFor = y;
			else if (y is IEnumerator) c.waitFor = StartCoroutine(c.owner, (IEnumerator)y, null);
		}
		static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

		static bool Ready(Coroutine c)
		{
			if (c.waitFor is Coroutine) return ((Coroutine)c.waitFor).done;
			if (c.waitFor is AsyncOperation) return ((AsyncOperation)c.waitFor).isDone;
			return Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
				if (Ready(c)) Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.owner == (object)owner && which(c)) Finish(c);
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float time)
		{
			invokes.Add(new Invocation { owner = owner, name = name, time = Time.time + time, frame = Time.frameCount + 1 });
		}
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (Time.time < i.time || Time.frameCount < i.frame) continue;
				invokes.Remove(i);
				MethodInfo m = FindMethod(i.owner.GetType(), i.name);
				if (m == null || m.GetParameters().Length != 0)
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else
					Invoke(i.owner, m, null);
			}
		}

		// ---------------------------------------------------------------- destroy

		internal static void ScheduleDestroy(Object obj, float time) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, time)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (IsLive(go) && go.activeInHierarchy) Deactivate(go);
				foreach (Transform t in new List<Transform>(go.transform.SelfAndDescendants()))
					foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c, false);
				foreach (Transform t in new List<Transform>(go.transform.SelfAndDescendants()))
				{
					t.gameObject.destroyed = true;
					live.Remove(t.gameObject);
					objects.Remove(t.gameObject);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				DestroyComponent(comp, true);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool disable)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (disable && b.awoken && b.gameObject.activeInHierarchy) DisableBehaviour(b);
				StopCoroutines(b, x => true);
				invokes.RemoveAll(i => i.owner == (object)b);
				if (b.awoken) Call(b, "OnDestroy");
				behaviours.Remove(b);
				startQueue.Remove(b);
			}
			c.destroyed = true;
		}

		// ---------------------------------------------------------------- scenes and resources

		/// <summary>Registers the builder of a scene: it creates that scene's objects when the scene loads.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
			sceneBuilders[name] = build;
		}
		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }
		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		internal static AsyncOperation RequestScene(string name, bool additive, bool allowActivation)
		{
			AsyncOperation op = new AsyncOperation { sceneName = name, additive = additive, allowSceneActivation = allowActivation };
			if (!sceneBuilders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			sceneLoads.Add(op);
			return op;
		}

		/// <summary>Loads a scene now: a single load destroys every object that is not kept by DontDestroyOnLoad.</summary>
		public static void LoadSceneNow(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in LiveGameObjects())
					if (go.transform.parent == null && go.scene != PersistentScene && !go.destroyed) DestroyNow(go);
				ActiveScene = name;
			}
			Log("[Scene] " + (additive ? "additive " : "") + name);
			buildingScene = name;
			Suspend();
			try { sceneBuilders[name](); }
			catch (Exception e) { Debug.LogException(e); }
			finally { buildingScene = null; Resume(); }
		}

		static void RunSceneLoads()
		{
			foreach (AsyncOperation op in sceneLoads.ToArray())
			{
				// In this stub, progress climbs a fixed 0.3 a frame (0.3, 0.6, 0.9), so a scene
				// loads on the fourth frame at the earliest, and only once allowSceneActivation is
				// true. In Unity, progress follows the real load.
				if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); continue; }
				if (!op.allowSceneActivation) continue;
				sceneLoads.Remove(op);
				LoadSceneNow(op.sceneName, op.additive);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		internal static Object LoadResource(string path, Type type)
		{
			Object asset;
			if (!resources.TryGetValue(path, out asset))
			{
				if (!fileResources.TryGetValue(path, out TextAsset text))
				{
					foreach (string ext in new[] { ".txt", ".xml", ".csv", ".json", ".bytes" })
					{
						string file = System.IO.Path.Combine(ResourcesFolder, path + ext);
						if (!System.IO.File.Exists(file)) continue;
						text = new TextAsset(System.IO.File.ReadAllBytes(file)) { name = System.IO.Path.GetFileName(path) };
						break;
					}
					fileResources[path] = text;
				}
				asset = text;
			}
			if (asset == null || type == null || type.IsInstanceOfType(asset)) return asset;
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return null;
		}

		// ---------------------------------------------------------------- the frame

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Step()
		{
			// In this stub, every frame adds a fixed 1/60 s, scaled by timeScale, and FixedUpdate
			// and the physics step run exactly once per frame. In Unity, deltaTime follows real
			// frame time, and FixedUpdate runs zero or more times per frame on its own fixed step.
			Time.frameCount++;
			Time.unscaledDeltaTime = Time.Step;
			Time.deltaTime = Time.Step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += Time.Step;
			Input.BeginFrame();

			RunStarts();
			CallAll("FixedUpdate");
			Physics.Simulate();
			Input.SendMouseMessages();
			CallAll("Update");
			RunCoroutines();
			RunInvokes();
			if (Tick != null)
			{
				try { Tick(); } catch (Exception e) { Debug.LogException(e); }
			}
			CallAll("LateUpdate");

			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
			{
				if (d.Value > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			RunSceneLoads();
			Input.EndFrame();
		}

		/// <summary>Runs frames for a span of game time.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.Step));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10 && startQueue.Count > 0; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in startQueue.ToArray())
				{
					if (b.destroyed || b.started) { startQueue.Remove(b); continue; }
					if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
					b.started = true;
					startQueue.Remove(b);
					any = true;
					Call(b, "Start");
				}
				if (!any) break;
			}
		}

		static readonly string[] frameMessages = { "FixedUpdate", "Update", "LateUpdate" };
		static void CallAll(string message)
		{
			int index = Array.IndexOf(frameMessages, message);
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.destroyed || !b.started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				if (b.hooks == null)
				{
					b.hooks = new Action[frameMessages.Length];
					for (int i = 0; i < frameMessages.Length; i++)
					{
						MethodInfo m = Array.Find(FindMethods(b.GetType(), frameMessages[i]), x => x.GetParameters().Length == 0);
						if (m == null) continue;
						string name = frameMessages[i];
						b.hooks[i] = m.ReturnType == typeof(void) ? (Action)Delegate.CreateDelegate(typeof(Action), b, m) : () => Call(b, name);
					}
				}
				Action hook = b.hooks[index];
				if (hook == null) continue;
				try { hook(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		/// <summary>The player's quit: OnApplicationQuit to every active script, then every object, newest first, disabled and
		/// destroyed.</summary>
		public static void Shutdown()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnApplicationQuit");
			List<GameObject> all = LiveGameObjects();
			all.Reverse();
			foreach (GameObject go in all) if (go.transform.parent == null && !go.destroyed) DestroyNow(go);
		}

		/// <summary>Forgets every object, scene, resource and timer, so that a test starts from nothing.</summary>
		public static void Reset()
		{
			objects.Clear(); live.Clear(); behaviours.Clear(); pendingAwake.Clear(); startQueue.Clear();
			coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); sceneLoads.Clear();
			sceneBuilders.Clear(); sceneOrder.Clear(); resources.Clear(); fileResources.Clear();
			suspended = 0; buildingScene = null; ActiveScene = ""; QuitRequested = false;
			Time.Reset(); Input.Reset(); Screen.Reset(); PlayerPrefs.Reset();
			if (Resetting != null) Resetting();
		}
	}
}
