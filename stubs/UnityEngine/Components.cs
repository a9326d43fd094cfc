// Stand-in for Unity's built-in components and assets that the scripts touch: renderers, colliders and the physics
// ray test, cameras (orthographic, screen = world x/y), sprites, textures, materials, audio clips, particle systems
// (alive from Play until Stop, no particles).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material = new Material();
		/// <summary>
		/// In this stub, material and sharedMaterial are one and the same object. In Unity, reading
		/// material gives the renderer its own copy of the shared material.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>The box the ray test uses, in world space (translation and scale of the parent chain).</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				// Rotation is ignored here. The z size also gets 0.001 added, so a flat box still
				// has depth for the overlap and ray tests. Unity's bounds enclose the rotated
				// collider.
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z) + 0.001f));
			}
		}
	}
	public class Rigidbody : Component { }
	public class Collision { public Collider collider; public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } } }

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>Collision step: OnCollisionEnter (to both objects) when a collider of an object with a Rigidbody
		/// starts to overlap another enabled collider.</summary>
		internal static void Simulate()
		{
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<Collider> all = null;
			foreach (Object o in Engine.LiveObjectsOfType(typeof(Rigidbody)))
			{
				Collider a = ((Rigidbody)o).GetComponent<Collider>();
				if (a == null || !a.enabled) continue;
				if (all == null) { all = new List<Collider>(); foreach (Object c in Engine.LiveObjectsOfType(typeof(Collider))) if (((Collider)c).enabled) all.Add((Collider)c); }
				Bounds ba = a.bounds;
				foreach (Collider b in all)
				{
					Bounds bb = b.bounds;
					// In this stub, overlap is a test of axis-aligned boxes, and only
					// OnCollisionEnter is sent, once when an overlap begins. Unity also sends
					// OnCollisionStay and OnCollisionExit and resolves the contact.
					if (b == a || ba.max.x < bb.min.x || bb.max.x < ba.min.x || ba.max.y < bb.min.y || bb.max.y < ba.min.y || ba.max.z < bb.min.z || bb.max.z < ba.min.z) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					if (contacts.Contains(pair)) continue;
					Engine.SendMessageTo(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
					if (b) Engine.SendMessageTo(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
				}
			}
			contacts = now;
		}

		/// <summary>The nearest enabled collider of an active object whose box the ray crosses (rays run along z).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (Object o in Engine.LiveObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.enabled) continue;
				Bounds b = c.bounds;
				// In this stub, the ray's direction is ignored: it always runs toward +z. A
				// collider counts only if the origin's x and y lie inside its box and the box's
				// near z face is ahead of the origin. Unity traces the ray along its own
				// direction.
				if (ray.origin.x < b.min.x || ray.origin.x > b.max.x || ray.origin.y < b.min.y || ray.origin.y > b.max.y) continue;
				float d = b.min.z - ray.origin.z;
				if (d < 0 || d > maxDistance || (found && d >= hit.distance)) continue;
				hit = new RaycastHit { collider = c, distance = d, point = new Vector3(ray.origin.x, ray.origin.y, b.min.z) };
				found = true;
			}
			return found;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 360f;
		public float depth;

		/// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.LiveObjectsOfType(typeof(Camera)))
					if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera")) return (Camera)o;
				return null;
			}
		}
		/// <summary>
		/// Screen x/y equal world x/y here, whatever the camera's position, orthographicSize or the
		/// screen size; Unity maps points through the camera's projection.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, -100000f), Vector3.forward); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x, p.y, transform.position.z + p.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x, p.y, p.z - transform.position.z); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>Reads the size of a PNG or JPEG image; no pixels are kept (there is no renderer).</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 9 < data.Length;)
				{
					if (data[i] != 0xFF) return false;
					int marker = data[i + 1];
					int length = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						return true;
					}
					i += 2 + length;
				}
			}
			return false;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
		}
	}

	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}

	public class ParticleSystem : Component
	{
		bool playing;
		/// <summary>Plays when its object is activated (off unless set).</summary>
		public bool playOnAwake;
		public bool isPlaying { get { return playing; } }
		public int particleCount { get { return 0; } }
		public void Play() { playing = true; }
		public float startLifetime = 1f;
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		public void Clear() { }
		/// <summary>
		/// In this stub, a system is alive only between Play and Stop, and particleCount is always
		/// 0. In Unity, a stopped system stays alive until its remaining particles die.
		/// </summary>
		public bool IsAlive() { return playing; }
		public bool IsAlive(bool withChildren) { return playing; }
	}
}
