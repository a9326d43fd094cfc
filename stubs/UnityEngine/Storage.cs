// Stand-in for UnityEngine.PlayerPrefs (kept in a file in the persistent data folder), JsonUtility (Unity's rules:
// public and [SerializeField] fields of [Serializable] types, no properties, engine object references written as
// {"instanceID":N} and never followed, lists replaced on overwrite) and WWW (file:// and http:// reads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JToken> values;
		static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, JToken> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, JToken>();
				try
				{
					if (File.Exists(FilePath))
						foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(FilePath))) values[p.Key] = p.Value;
				}
				catch (Exception e) { Debug.LogError("PlayerPrefs file unreadable: " + e.Message); }
				return values;
			}
		}
		/// <summary>
		/// Every set writes the whole file to disk at once. Unity keeps changes in memory until
		/// PlayerPrefs.Save is called or the application quits.
		/// </summary>
		static void Set(string key, JToken value) { Values[key] = value; Save(); }
		public static void Save()
		{
			if (values == null) return;
			JObject o = new JObject();
			foreach (KeyValuePair<string, JToken> p in values) o[p.Key] = p.Value;
			try
			{
				Directory.CreateDirectory(Engine.PersistentDataPath);
				File.WriteAllText(FilePath, o.ToString());
			}
			catch (Exception e) { Debug.LogError("PlayerPrefs not saved: " + e.Message); }
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int def) { JToken v; return Values.TryGetValue(key, out v) && v.Type == JTokenType.Integer ? (int)v : def; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string def) { JToken v; return Values.TryGetValue(key, out v) && v.Type == JTokenType.String ? (string)v : def; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		internal static void Reset() { values = null; }
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			return Write(obj, 0).ToString(prettyPrint ? Formatting.Indented : Formatting.None);
		}
		/// <summary>Keys present overwrite, missing keys keep their values, unknown keys are ignored; bad JSON throws.</summary>
		public static void FromJsonOverwrite(string json, object target)
		{
			if (string.IsNullOrEmpty(json)) return;
			Read(JObject.Parse(json), target);
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			List<Type> chain = new List<Type>();
			for (Type x = t; x != null && x != typeof(object) && x != typeof(Object) && x != typeof(Component) && x != typeof(Behaviour) && x != typeof(MonoBehaviour); x = x.BaseType) chain.Insert(0, x);
			foreach (Type x in chain)
				foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
						yield return f;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType()) && !Collection(t.GetElementType());
			if (Collection(t)) { Type e = t.GetGenericArguments()[0]; return Serializable(e) && !Collection(e); }
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion) || t == typeof(Rect)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && !t.IsGenericType;
		}
		static bool Collection(Type t) { return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)); }

		static JToken Write(object v, int depth)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (v is Object) return new JObject { ["instanceID"] = ((Object)v).destroyed ? 0 : ((Object)v).GetInstanceID() };
			if (t.IsEnum) return Convert.ToInt64(v, CultureInfo.InvariantCulture);
			if (v is bool || v is string || t.IsPrimitive) return new JValue(v);
			if (v is IList)
			{
				JArray a = new JArray();
				Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				foreach (object item in (IList)v) a.Add(item == null ? Empty(e, depth + 1) : Write(item, depth + 1));
				return a;
			}
			JObject o = new JObject();
			if (depth > 10) return o;
			foreach (FieldInfo f in Fields(t))
			{
				object fv = f.GetValue(v);
				o[f.Name] = fv == null ? Empty(f.FieldType, depth + 1) : Write(fv, depth + 1);
			}
			return o;
		}

		// Unity writes a null field as its empty value.
		static JToken Empty(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (typeof(Object).IsAssignableFrom(t)) return new JObject { ["instanceID"] = 0 };
			if (Collection(t)) return new JArray();
			object x = Create(t);
			return x == null ? JValue.CreateNull() : Write(x, depth);
		}

		static object Create(Type t)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
			if (typeof(Object).IsAssignableFrom(t)) return null;
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		static void Read(JObject o, object target)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				JToken tok;
				if (!o.TryGetValue(f.Name, out tok)) continue;
				if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
				f.SetValue(target, ReadValue(tok, f.FieldType, f.GetValue(target)));
			}
		}

		static object ReadValue(JToken tok, Type t, object current)
		{
			if (t == typeof(string)) return tok.Type == JTokenType.Null ? "" : tok.ToString();
			if (t.IsEnum) return Enum.ToObject(t, tok.Type == JTokenType.String ? (object)Enum.Parse(t, (string)tok) : (long)tok);
			if (t == typeof(bool)) return (bool)tok;
			if (t.IsPrimitive) return tok.ToObject(t);
			if (Collection(t))
			{
				Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				List<object> items = new List<object>();
				if (tok is JArray)
					foreach (JToken item in (JArray)tok) items.Add(typeof(Object).IsAssignableFrom(e) ? null : ReadValue(item, e, null));
				if (t.IsArray)
				{
					Array a = Array.CreateInstance(e, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in items) list.Add(item);
				return list;
			}
			if (t.IsValueType && !(tok is JObject)) return current;
			object target = current ?? Create(t);
			if (tok is JObject && target != null)
			{
				Read((JObject)tok, target);
			}
			return target;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly byte[] data;
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public override bool keepWaiting { get { return false; } }

		/// <summary>Reads the address at once: a file:// path from disk, an http(s):// one through HttpClient.</summary>
		public WWW(string url)
		{
			this.url = url;
			// The download or file read finishes inside the constructor and blocks the caller,
			// which is why isDone and keepWaiting are constant. Unity's WWW loads in the
			// background and is waited on by yielding it.
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					System.Net.Http.HttpResponseMessage r = http.GetAsync(url).GetAwaiter().GetResult();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
					else data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				}
				else
				{
					string path = url.StartsWith("file://") ? url.Substring(7) : url;
					data = File.ReadAllBytes(path);
				}
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(url) };
				if (data != null) t.LoadImage(data);
				return t;
			}
		}
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
	}
}
