// Stand-in for the PoolManager library's SpawnPool (PathologicalGames): spawns instances of
// prefabs registered by name, keeps despawned instances for reuse, and sends OnSpawned /
// OnDespawned to them synchronously (to the instance and its children, any receiver optional).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName;

		readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
		readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();
		readonly Dictionary<string, int> created = new Dictionary<string, int>();
		readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>(ReferenceEqualityComparer.Instance);

		/// <summary>
		/// Host call: makes the prefab spawnable under that name. The prefab is a template
		/// (normally an inactive GameObject) that Spawn copies with Object.Instantiate.
		/// </summary>
		public void RegisterPrefab(string prefabName, Transform prefab)
		{
			prefabs[prefabName] = prefab;
		}

		public Transform Spawn(string prefabName)
		{
			return Spawn(prefabName, Vector3.zero, Quaternion.identity, null);
		}

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			return Spawn(prefabName, pos, rot, null);
		}

		/// <summary>
		/// Reuses a despawned instance of the prefab or makes a new one, places it under the parent
		/// (the pool's GameObject when null) at pos/rot, activates it and sends it OnSpawned.
		/// </summary>
		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
		{
			Transform prefab;
			if (!prefabs.TryGetValue(prefabName, out prefab) || prefab == null)
				throw new KeyNotFoundException("SpawnPool " + poolName + ": no prefab registered as '" + prefabName + "'");

			Transform instance = TakeDespawned(prefabName);
			if (instance == null)
			{
				instance = Instantiate(prefab);
				int count;
				created.TryGetValue(prefabName, out count);
				created[prefabName] = ++count;
				instance.name = prefabName + count.ToString("000");
			}

			instance.SetParent(parent != null ? parent : transform, false);
			instance.position = pos;
			instance.rotation = rot;
			spawned[instance] = prefabName;
			instance.gameObject.SetActive(true);
			instance.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		/// <summary>
		/// Sends OnDespawned, deactivates the instance and keeps it for a later Spawn of the same name.
		/// The instance is put back on the free list last, so a Spawn made from inside OnDespawned
		/// never hands out the instance being despawned.
		/// </summary>
		public void Despawn(Transform instance)
		{
			string prefabName;
			if (instance == null || !spawned.TryGetValue(instance, out prefabName))
			{
				Debug.LogWarning("SpawnPool " + poolName + ": Despawn of an instance it has not spawned: " + (instance != null ? instance.name : "null"));
				return;
			}
			spawned.Remove(instance);
			instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			if (this != null)
				instance.SetParent(transform, false);

			List<Transform> free;
			if (!despawned.TryGetValue(prefabName, out free))
			{
				free = new List<Transform>();
				despawned[prefabName] = free;
			}
			free.Add(instance);
		}

		public bool IsSpawned(Transform instance)
		{
			return instance != null && spawned.ContainsKey(instance);
		}

		Transform TakeDespawned(string prefabName)
		{
			List<Transform> free;
			if (!despawned.TryGetValue(prefabName, out free))
				return null;
			while (free.Count > 0)
			{
				Transform instance = free[0];
				free.RemoveAt(0);
				if (instance != null)   // skip instances destroyed meanwhile
					return instance;
			}
			return null;
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}
	}
}
