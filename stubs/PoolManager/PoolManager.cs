// Stand-in for the PoolManager library (PathologicalGames): PoolManager.Pools holds the spawn
// pools by name. The host creates a pool per scene with Pools.Create(name) and registers its
// prefabs by name with SpawnPool.RegisterPrefab.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

		static PoolManager()
		{
			Engine.Resetting += Pools.Clear;
		}
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool))
					throw new KeyNotFoundException("PoolManager: there is no pool named '" + poolName + "'");
				return pool;
			}
		}

		public bool ContainsKey(string poolName)
		{
			return pools.ContainsKey(poolName);
		}

		/// <summary>
		/// Creates a GameObject named poolName in the current scene holding a new SpawnPool, and
		/// registers it (replacing an older pool of that name). The pool leaves Pools when its
		/// GameObject is destroyed, e.g. by the next scene load.
		/// </summary>
		public SpawnPool Create(string poolName)
		{
			var owner = new GameObject(poolName);
			SpawnPool pool = owner.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			pools[poolName] = pool;
			return pool;
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool registered;
			if (pool.poolName != null && pools.TryGetValue(pool.poolName, out registered) && ReferenceEquals(registered, pool))
				pools.Remove(pool.poolName);
		}

		internal void Clear()
		{
			pools.Clear();
		}
	}
}
