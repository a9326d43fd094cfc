// Scene-building helpers: the host's stand-in for scenes and prefabs made in the Unity editor. A builder creates only
// the objects the scripts reference, sets the fields they read and wires each inspector button to its method.
using TMPro;
using UnityEngine;

namespace GameHost
{
	public static class Build
	{
		public static GameObject Node(string name, Transform parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			if (!active) go.SetActive(false);
			return go;
		}
		public static GameObject Node(string name, GameObject parent, bool active = true) { return Node(name, parent.transform, active); }

		public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

		/// <summary>A tk2d sprite with its renderer; the sprite name is all the art there is.</summary>
		public static tk2dSprite Sprite(Transform parent, string name, string sprite = null, bool active = true)
		{
			GameObject go = Node(name, parent, active);
			go.Add<MeshRenderer>();
			tk2dSprite s = go.Add<tk2dSprite>();
			if (sprite != null) s.SetSprite(sprite);
			return s;
		}

		/// <summary>A text label; with a term it also gets TranslateLabel (its text is the key, as in the editor).</summary>
		public static TextMeshPro Label(Transform parent, string name, string text = "", bool translate = false)
		{
			GameObject go = Node(name, parent);
			go.Add<MeshRenderer>();
			TextMeshPro t = go.Add<TextMeshPro>();
			t.text = text;
			if (translate) go.Add<TranslateLabel>();
			return t;
		}
		public static TextMeshPro Term(Transform parent, string name, string term) { return Label(parent, name, term, true); }

		/// <summary>A tk2d button: collider, renderer, item; a click sends `method` (with the item) to `target`.</summary>
		public static tk2dUIItem Button(Transform parent, string name, GameObject target = null, string method = null, string caption = null)
		{
			tk2dSprite s = Sprite(parent, name, "button");
			s.gameObject.Add<BoxCollider>();
			tk2dUIItem item = s.gameObject.Add<tk2dUIItem>();
			item.sendMessageTarget = target;
			if (method != null) item.SendMessageOnClickMethodName = method;
			if (caption != null) Term(s.transform, "caption", caption);
			return item;
		}

		/// <summary>A button with hover art and an Enabled state (the collider follows it).</summary>
		public static tk2dUIHoverDisabledItem HoverButton(Transform parent, string name, GameObject target = null, string method = null, string caption = null)
		{
			tk2dUIItem item = Button(parent, name, target, method, caption);
			tk2dUIHoverDisabledItem h = item.gameObject.Add<tk2dUIHoverDisabledItem>();
			h.uiItem = item;
			return h;
		}

		/// <summary>A clickable object that closes a dialog (CloseDialogIfClicked).</summary>
		public static CloseDialogIfClicked Closer(Transform parent, string name, GameObject dialog, string caption = null)
		{
			tk2dUIItem item = Button(parent, name, null, null, caption);
			CloseDialogIfClicked c = item.gameObject.Add<CloseDialogIfClicked>();
			c.Dialog = dialog;
			return c;
		}

		/// <summary>A clickable object that loads a scene through the loading overlay (LoadLevelIfClicked).</summary>
		public static LoadLevelIfClicked LevelLink(Transform parent, string name, string scene, string caption = null)
		{
			tk2dUIItem item = Button(parent, name, null, null, caption);
			LoadLevelIfClicked l = item.gameObject.Add<LoadLevelIfClicked>();
			l.LevelToLoad = scene;
			return l;
		}

		/// <summary>A dialog root, inactive, with its "Black" backdrop (renderer off until the dialog shows).</summary>
		public static GameObject Dialog(Transform parent, string name, string title = null)
		{
			GameObject d = Node(name, parent, false);
			tk2dSprite black = Sprite(d.transform, "Black", "black");
			black.GetComponent<Renderer>().enabled = false;
			if (title != null) Term(d.transform, "title", title);
			return d;
		}

		/// <summary>A fading sprite (SpriteFadeInOut on a tk2d sprite).</summary>
		public static SpriteFadeInOut Fader(Transform parent, string name, string sprite, bool active = true)
		{
			return Sprite(parent, name, sprite, active).gameObject.Add<SpriteFadeInOut>();
		}

		/// <summary>A radio group of toggle buttons, in order.</summary>
		public static tk2dUIToggleButtonGroup Group(Transform parent, string name, GameObject target, string onChange, params string[] buttons)
		{
			GameObject g = Node(name, parent);
			tk2dUIToggleButtonGroup group = g.Add<tk2dUIToggleButtonGroup>();
			tk2dUIToggleButton[] list = new tk2dUIToggleButton[buttons.Length];
			for (int i = 0; i < buttons.Length; i++) list[i] = Toggle<tk2dUIToggleButton>(g.transform, buttons[i], null, null, buttons[i].ToLowerInvariant());
			group.ToggleBtns = list;
			group.sendMessageTarget = target;
			if (onChange != null) group.SendMessageOnChangeMethodName = onChange;
			return group;
		}

		/// <summary>A toggle button or check box; a click sends `method` to `target` too.</summary>
		public static T Toggle<T>(Transform parent, string name, GameObject target = null, string method = null, string caption = null) where T : tk2dUIToggleButton
		{
			tk2dUIItem item = Button(parent, name, target, method, caption);
			T t = item.gameObject.Add<T>();
			t.uiItem = item;
			return t;
		}

		/// <summary>A uGUI object (with a RectTransform).</summary>
		public static GameObject UiNode(string name, Transform parent, bool active = true)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			if (!active) go.SetActive(false);
			return go;
		}

		/// <summary>A uGUI button; its onClick calls `method` on `target`'s scripts, as the inspector wires it.</summary>
		public static UnityEngine.UI.Button UiButton(Transform parent, string name, GameObject target, string method, string caption = null, bool active = true)
		{
			GameObject go = UiNode(name, parent, active);
			go.Add<BoxCollider>();
			UnityEngine.UI.Button button = go.Add<UnityEngine.UI.Button>();
			button.onClick.AddPersistentListener(target, method);
			if (caption != null) Term(go.transform, "caption", caption);
			return button;
		}

		public static Camera Camera(Transform parent, string name, bool main)
		{
			GameObject go = Node(name, parent);
			if (main) go.tag = "MainCamera";
			go.transform.localPosition = new Vector3(0, 0, -10);
			return go.Add<Camera>();
		}
	}
}
