// Stand-in for UnityEngine.Input, driven by the host: keys, mouse position and buttons, device orientation and
// acceleration (no touches). A key or button pressed by the host is "down" on the next frame only, "up" on the frame
// it is released. The mouse messages OnMouseDown/Up/UpAsButton/Enter/Over/Exit go to the object under the mouse
// (Physics.Raycast from Camera.main), as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<KeyCode, bool>> queued = new List<KeyValuePair<KeyCode, bool>>();
		static Vector3 _mousePosition, lastMousePosition, mouseDelta;
		static GameObject mouseOver, mouseDownOn;

		public static Vector3 mousePosition { get { return _mousePosition; } }
		/// <summary>
		/// This is always true here, whatever the host does, and touchCount and touches below are
		/// fixed at zero and empty.
		/// </summary>
		public static bool mousePresent { get { return true; } }
		public static bool simulateMouseWithTouches = true;
		public static DeviceOrientation deviceOrientation { get; set; }
		public static Vector3 acceleration { get; set; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetKey(string name) { return GetKey(KeyCodeOf(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyCodeOf(name)); }
		/// <summary>
		/// An unknown name gives KeyCode.None and so false, where Unity throws; names are matched
		/// against enum members, so Unity key names such as "up" do not resolve.
		/// </summary>
		static KeyCode KeyCodeOf(string name)
		{
			KeyCode k;
			return System.Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
		}
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static bool GetMouseButton(int b) { return held.Contains(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonDown(int b) { return down.Contains(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonUp(int b) { return up.Contains(KeyCode.Mouse0 + b); }
		/// <summary>
		/// Every axis but the two mouse axes reads 0 here, including keyboard axes such as
		/// "Horizontal" that Unity drives from keys.
		/// </summary>
		public static float GetAxis(string axis)
		{
			if (axis == "Mouse X") return mouseDelta.x;
			if (axis == "Mouse Y") return mouseDelta.y;
			return 0f;
		}

		// ---- driven by the host
		public static void SimulateKey(KeyCode k, bool pressed) { queued.Add(new KeyValuePair<KeyCode, bool>(k, pressed)); }
		public static void SimulateMouseButton(int b, bool pressed) { SimulateKey(KeyCode.Mouse0 + b, pressed); }
		public static void SimulateMousePosition(Vector3 p) { _mousePosition = p; }

		internal static void BeginFrame()
		{
			mouseDelta = _mousePosition - lastMousePosition;
			lastMousePosition = _mousePosition;
			foreach (KeyValuePair<KeyCode, bool> e in queued)
			{
				if (e.Value && held.Add(e.Key)) down.Add(e.Key);
				else if (!e.Value && held.Remove(e.Key)) up.Add(e.Key);
			}
			queued.Clear();
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }

		internal static void SendMouseMessages()
		{
			GameObject hit = null;
			Camera cam = Camera.main;
			RaycastHit info;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(_mousePosition), out info)) hit = info.collider.gameObject;
			if (hit != mouseOver)
			{
				if (mouseOver) Message(mouseOver, "OnMouseExit");
				mouseOver = hit;
				if (hit) Message(hit, "OnMouseEnter");
			}
			else if (hit) Message(hit, "OnMouseOver");
			if (GetMouseButtonDown(0) && hit) { mouseDownOn = hit; Message(hit, "OnMouseDown"); }
			if (GetMouseButtonUp(0) && mouseDownOn)
			{
				GameObject target = mouseDownOn;
				mouseDownOn = null;
				Message(target, "OnMouseUp");
				if (target == hit) Message(target, "OnMouseUpAsButton");
			}
		}
		static void Message(GameObject go, string name) { if (go) Engine.SendMessageTo(go, name, null); }

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); queued.Clear();
			_mousePosition = lastMousePosition = mouseDelta = Vector3.zero;
			mouseOver = mouseDownOn = null;
			deviceOrientation = DeviceOrientation.LandscapeLeft;
			acceleration = new Vector3(0, 0, -1);
		}
	}
}
