// The start: stands in for the Unity player of a desktop build. It sets the build's settings, registers one builder
// per scene, the Resources prefabs and the pool items, loads "loading" and runs frames, and reads typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace GameHost
{
	public class Options
	{
		public string DataDir = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
		public Publisher Publisher = Publisher.Default;
		public bool Demo, Cheats;
		public string UpdateUrl = "http://127.0.0.1:8765/";

		public static Options Parse(string[] args)
		{
			Options o = new Options();
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--data": o.DataDir = Path.GetFullPath(args[++i]); break;
					case "--publisher": o.Publisher = (Publisher)Enum.Parse(typeof(Publisher), args[++i], true); break;
					case "--demo": o.Demo = true; break;
					case "--cheats": o.Cheats = true; break;
					case "--update-url": o.UpdateUrl = args[++i]; break;
					default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
			return o;
		}
	}

	public static class Game
	{
		public static Options Options = new Options();
		const int SettleFrames = 30;

		/// <summary>Starts the game from nothing: engine and game statics reset, scenes registered, "loading" loaded,
		/// frames run until the main menu is up.</summary>
		public static void Start(Options options)
		{
			Boot(options);
			for (int i = 0; i < 60 * 20 && !Engine.QuitRequested; i++)
			{
				Engine.Step();
				if (Engine.ActiveScene == "mainmenu" && Loading.instance != null && !Loading.instance.LoadingNow && !Loading.instance.gameObject.activeSelf) break;
			}
			Engine.Run(1f);
		}

		/// <summary>The player's own start: statics and engine reset, scenes registered, "loading" loaded.</summary>
		public static void Boot(Options options)
		{
			Options = options;
			GameStatics.Restore();
			Engine.Reset();
			Engine.PersistentDataPath = options.DataDir;
			Directory.CreateDirectory(options.DataDir);
			Scenes.RegisterAll();
			BoardCommands.WatchHint();
			Engine.LoadSceneNow("loading", false);
		}

		public static int Main(string[] args)
		{
			Options o;
			try { o = Options.Parse(args); }
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine("usage: host [--data DIR] [--publisher NAME] [--demo] [--cheats] [--update-url URL]");
				return 2;
			}
			Start(o);
			Run(Console.In);
			return 0;
		}

		/// <summary>Runs the commands read from the input until quit or its end, then the player's quit sequence.</summary>
		public static void Run(TextReader input)
		{
			string line;
			while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Engine.Log("> " + line);
				Execute(line);
			}
			Engine.Shutdown();
		}

		/// <summary>Runs one typed command.</summary>
		public static void Execute(string line)
		{
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string arg = line.Length > w[0].Length ? line.Substring(w[0].Length).Trim() : "";
			try
			{
				switch (w[0].ToLowerInvariant())
				{
					case "click": Click(arg); Settle(); break;
					case "type": TypeText(arg); Settle(); break;
					case "key": Key(arg); Settle(); break;
					case "slide": Slide(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); Settle(); break;
					case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
					case "show": Show(); break;
					case "quit": Application.Quit(); break;
					default:
						if (!BoardCommands.Execute(w)) Engine.Log("[host] unknown command: " + w[0]);
						else Settle();
						break;
				}
			}
			catch (Exception e) when ((e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) && !FromGame(e))
			{
				Engine.Log("[host] bad command: " + line + " (" + e.Message + ")");
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>An exception thrown in the game's code (a script error, logged as the player does) rather than in the
		/// host's reading of the command.</summary>
		static bool FromGame(Exception e)
		{
			return new System.Diagnostics.StackTrace(e).GetFrames().Any(f => f.GetMethod() != null && f.GetMethod().DeclaringType != null
				&& f.GetMethod().DeclaringType.Assembly == typeof(Main).Assembly);
		}

		public static void Settle() { for (int i = 0; i < SettleFrames && !Engine.QuitRequested; i++) Engine.Step(); }

		/// <summary>The active object of that name or path "parent/child"; inside the top dialog first, else the newest;
		/// "NAME#N" is the Nth active match in creation order.</summary>
		public static GameObject Find(string path)
		{
			int nth = 0, hash = path.LastIndexOf('#');
			if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
			string[] parts = path.Split('/');
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				for (; i >= 0 && t != null; i--, t = t.parent) if (t.name != parts[i]) break;
				if (i < 0) found.Add(go);
			}
			if (found.Count == 0 || found.Count < nth) return null;
			if (nth > 0) return found[nth - 1];
			GameObject top = GameUtils.ModalDialogs.LastOrDefault(d => d != null && d.activeInHierarchy);
			GameObject inTop = top == null ? null : found.LastOrDefault(g => g.transform.IsChildOf(top.transform));
			return inTop ?? found.Last();
		}

		/// <summary>Presses and releases an object: its tk2d item, uGUI button, and the OnMouse messages of its collider.</summary>
		public static void Click(string path)
		{
			GameObject go = Find(path);
			if (go == null) { Engine.Log("[host] no active object named " + path); return; }
			string hidden = Unreachable(go);
			if (hidden != null) { Engine.Log("[host] " + path + " takes no click: " + hidden); return; }
			Collider col = go.GetComponent<Collider>();
			if (col != null && !col.enabled) { Engine.Log("[host] " + path + " is disabled"); return; }
			tk2dUIItem item = go.GetComponent<tk2dUIItem>();
			if (item != null && !item.SimulateClick()) Engine.Log("[host] " + path + " does not take clicks now");
			UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
			if (button != null) button.onClick.Invoke();
			if (col != null)
			{
				go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
				if (go.activeInHierarchy) go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				if (go.activeInHierarchy) go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
			}
			if (item == null && button == null && col == null) Engine.Log("[host] " + path + " is not clickable");
		}

		/// <summary>Why a player could not hit the object, or null: scaled to nothing, out of its camera's view, or behind
		/// the backdrop of the open top dialog. A uGUI canvas, Main's black message and a popup scene loaded additively are
		/// drawn over the scene and its dialogs.</summary>
		public static string Unreachable(GameObject go)
		{
			Vector3 s = go.transform.lossyScale;
			if (s.x == 0 || s.y == 0) return "it is scaled to nothing";
			if (go.GetComponentInParent<Canvas>() != null || go.GetComponentInParent<BlackMessage>() != null) return null;
			if (!InView(go.transform)) return "it is out of view";
			string scene = Engine.SceneOf(go);
			if (scene != Engine.ActiveScene && scene != Engine.PersistentScene) return null;
			GameObject top = GameUtils.ModalDialogs.LastOrDefault(d => d != null && d.activeInHierarchy);
			if (top != null && !go.transform.IsChildOf(top.transform)) return "it is behind the dialog " + top.name;
			return null;
		}

		/// <summary>Inside the view of its camera (one on it, an ancestor or an ancestor's child, else the main one).</summary>
		static bool InView(Transform t)
		{
			Camera cam = null;
			for (Transform a = t; a != null && cam == null; a = a.parent)
			{
				cam = a.GetComponent<Camera>();
				foreach (Transform child in a) if (cam == null) cam = child.GetComponent<Camera>();
			}
			if (cam == null) cam = Camera.main;
			if (cam == null) return true;
			tk2dCamera tk = cam.GetComponent<tk2dCamera>();
			float h = cam.orthographicSize / (tk != null ? tk.ZoomFactor : 1f), w = h * Screen.width / Screen.height;
			Vector3 d = t.position - cam.transform.position;
			return Mathf.Abs(d.x) <= w && Mathf.Abs(d.y) <= h;
		}

		/// <summary>Moves a slider (tk2d scrollbar) to a value from 0 to 1.</summary>
		static void Slide(string path, float value)
		{
			GameObject go = Find(path);
			tk2dUIScrollbar bar = go == null ? null : go.GetComponent<tk2dUIScrollbar>();
			if (bar == null) { Engine.Log("[host] no active slider named " + path); return; }
			bar.Value = value;
		}

		static void TypeText(string text)
		{
			TMPro.TMP_InputField field = TMPro.TMP_InputField.Focused;
			if (field == null || !field.gameObject.activeInHierarchy) { Engine.Log("[host] no input field has the focus"); return; }
			field.text = text;
		}

		/// <summary>Keys by KeyCode name, "A+B" held together: down one frame, up the next.</summary>
		public static void Key(string spec)
		{
			KeyCode[] keys = spec.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k.Trim(), true)).ToArray();
			foreach (KeyCode k in keys) Input.SimulateKey(k, true);
			Engine.Step();
			foreach (KeyCode k in keys) Input.SimulateKey(k, false);
			Engine.Step();
		}

		/// <summary>Prints the active scene, the open dialogs, the visible texts and the buttons that take clicks, each by
		/// the rule of Unreachable.</summary>
		public static void Show()
		{
			Engine.Log("scene: " + Engine.ActiveScene);
			Engine.Log("dialogs: " + string.Join(", ", GameUtils.ModalDialogs.Where(d => d != null && d.activeInHierarchy).Select(d => d.name)));
			foreach (TMPro.TMP_Text t in UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Text>())
				if (t.enabled && t.color.a > 0 && !string.IsNullOrEmpty(t.text) && (t.GetComponent<Renderer>() == null || t.GetComponent<Renderer>().enabled) && Unreachable(t.gameObject) == null) Engine.Log("text " + PathOf(t.transform) + ": " + t.text.Replace("\n", " | "));
			foreach (tk2dTextMesh t in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>())
				if (!string.IsNullOrEmpty(t.text) && Unreachable(t.gameObject) == null) Engine.Log("text " + PathOf(t.transform) + ": " + t.text);
			List<string> buttons = new List<string>();
			foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
				if (c.enabled && !c.CompareTag("Token") && (c.GetComponent<tk2dUIItem>() != null || c.GetComponent<MonoBehaviour>() != null) && Unreachable(c.gameObject) == null) buttons.Add(PathOf(c.transform));
			Engine.Log("buttons: " + string.Join(", ", buttons));
		}

		public static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}
	}

	/// <summary>Game statics outlive a scene: a new start puts the game's own statics back to their first values.</summary>
	static class GameStatics
	{
		static Dictionary<FieldInfo, object> initial;

		static bool IsGameType(Type t)
		{
			if (t.Namespace != null && t.Namespace != "Match3Board") return false;
			foreach (string stub in new[] { "tk2d", "LeanTween", "LT", "SoundManager" }) if (t.Name.StartsWith(stub)) return false;
			return true;
		}

		public static void Restore()
		{
			if (initial == null)
			{
				initial = new Dictionary<FieldInfo, object>();
				foreach (Type t in typeof(Main).Assembly.GetTypes().Where(IsGameType))
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !t.ContainsGenericParameters)
							initial[f] = f.GetValue(null);
				return;
			}
			foreach (KeyValuePair<FieldInfo, object> p in initial)
			{
				object v = p.Value;
				if (v is System.Collections.IList && !(v is Array)) v = Activator.CreateInstance(v.GetType());
				p.Key.SetValue(null, v);
			}
		}
	}
}
