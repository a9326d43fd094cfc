// Stand-in for UnityEngine.Object: names, instance ids, deferred Destroy, Instantiate (a deep copy of a GameObject
// tree with its components' fields, references inside the copied tree remapped as Unity does), DontDestroyOnLoad
// and Unity's "a destroyed object equals null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		int instanceId = nextId++;
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) && IsNull(b)) return true;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}
		/// <summary>
		/// This marks the root of the object's tree even when obj sits below the root. Unity does
		/// nothing for a non-root object apart from logging a warning that DontDestroyOnLoad only
		/// works for root GameObjects or components on them.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.scene = Engine.PersistentScene;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type t)
		{
			foreach (Object o in Engine.LiveObjectsOfType(t)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.LiveObjectsOfType(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, null, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, null, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, Tuple.Create(position, rotation), true); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, Tuple.Create(position, rotation), true); }
		public static Object Instantiate(Object original) { return Clone(original, null, null, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, Tuple.Create(position, rotation), true); }

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = nextId++;
			copy.destroyed = false;
			return copy;
		}

		static Object Clone(Object original, Transform parent, Tuple<Vector3, Quaternion> placement, bool worldPositionStays)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// An object that is neither a GameObject nor a Component is copied memberwise with
				// no remapping, so its lists and serializable class fields stay shared with the
				// original. Unity copies an object's serialized fields into the clone.
				Object plain = original.ShallowCopy();
				plain.name = original.name + "(Clone)";
				return plain;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			Engine.Suspend();
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Value is Component && !(pair.Value is Transform)) RemapFields(pair.Value, map);
				if (placement != null)
				{
					copy.transform.SetParent(parent, false);
					copy.transform.position = placement.Item1;
					copy.transform.rotation = placement.Item2;
				}
				else if (parent != null)
				{
					copy.transform.SetParent(parent, worldPositionStays);
				}
			}
			finally { Engine.Resume(); }
			if (original is GameObject) return copy;
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform);
			map[src] = go;
			go.tag = src.tag;
			go.layer = src.layer;
			go.SetActiveSilently(src.activeSelf);
			src.transform.CopyLocalTo(go.transform);
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)c.ShallowCopy();
				cc.ResetEngineState();
				go.Attach(cc);
				Engine.Added(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		// Unity copies serialized fields into the clone: references to objects inside the copied tree point at their copies,
		// serializable plain objects and lists are copied, delegates are not copied.
		static void RemapFields(object target, Dictionary<object, object> map)
		{
			// The memberwise copy carries every instance field into the clone, including private
			// fields without [SerializeField] and [NonSerialized] value fields, and they keep the
			// original's values. Unity copies only serialized fields, so in its clones those
			// fields start from their initial values.
			for (Type t = target.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly && f.FieldType.IsValueType) continue;
					if (f.IsNotSerialized && !f.FieldType.IsValueType) { f.SetValue(target, null); continue; }
					object v = f.GetValue(target);
					if (v == null) continue;
					if (v is Delegate) { f.SetValue(target, null); continue; }
					f.SetValue(target, CopyValue(v, map, 0));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object)
			{
				object mapped;
				return map.TryGetValue(v, out mapped) ? mapped : v;
			}
			if (depth > 8) return v;
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsValueType && t.Namespace != "System")
			{
				object mapped;
				if (map.TryGetValue(v, out mapped)) return mapped;
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				map[v] = copy;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					object fv = f.GetValue(copy);
					if (fv is Delegate || (f.IsNotSerialized && !f.FieldType.IsValueType)) f.SetValue(copy, null);
					else if (fv != null) f.SetValue(copy, CopyValue(fv, map, depth + 1));
				}
				return copy;
			}
			return v;
		}
	}

	public class TextAsset : Object
	{
		string _text;
		byte[] _bytes;
		public TextAsset() { }
		public TextAsset(string text) { _text = text; }
		internal TextAsset(byte[] bytes) { _bytes = bytes; }
		public string text { get { return _text ?? System.Text.Encoding.UTF8.GetString(_bytes); } }
		public byte[] bytes { get { return _bytes ?? System.Text.Encoding.UTF8.GetBytes(_text); } }
	}
}
