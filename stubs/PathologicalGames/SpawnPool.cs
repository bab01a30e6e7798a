// Stand-in for PoolManager's SpawnPool, PrefabPool and PrefabsDict: reusable instances of registered prefabs.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public PrefabsDict prefabs = new PrefabsDict();
		public Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

		// registers a prefab under its name
		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			string key = prefabPool.prefab.name;
			prefabPools[key] = prefabPool;
			prefabs.Set(key, prefabPool.prefab);
		}

		public Transform Spawn(string prefabName)
		{
			if (!prefabPools.TryGetValue(prefabName, out PrefabPool pool))
			{
				Debug.LogError("SpawnPool " + name + ": no prefab pool named " + prefabName);
				return null;
			}
			return SpawnFrom(pool);
		}

		// a live copy of the sound, played at once and despawned when it stops
		public AudioSource Spawn(AudioSource prefab)
		{
			PrefabPool pool = null;
			foreach (PrefabPool p in prefabPools.Values)
				if (p.prefab == prefab.transform) pool = p;
			if (pool == null)
			{
				pool = new PrefabPool(prefab.transform);
				CreatePrefabPool(pool);
			}
			AudioSource source = SpawnFrom(pool).GetComponent<AudioSource>();
			source.Play();
			pool.sounds.Add(source);
			return source;
		}

		Transform SpawnFrom(PrefabPool pool)
		{
			pool.despawned.RemoveAll(t => t == null);
			Transform inst;
			if (pool.despawned.Count > 0)
			{
				inst = pool.despawned[pool.despawned.Count - 1];
				pool.despawned.RemoveAt(pool.despawned.Count - 1);
				inst.SetParent(transform);
				inst.position = Vector3.zero;
				inst.rotation = Quaternion.identity;
			}
			else
			{
				inst = Instantiate(pool.prefab, Vector3.zero, Quaternion.identity, transform);
			}
			pool.spawned.Add(inst);
			inst.gameObject.SetActive(true);
			return inst;
		}

		// sends OnDespawned to the instance and its children, deactivates it and keeps it for reuse
		public void Despawn(Transform instance)
		{
			if (instance == null) return;
			foreach (PrefabPool pool in prefabPools.Values)
			{
				if (!pool.spawned.Remove(instance)) continue;
				pool.sounds.RemoveAll(s => s == null || s.transform == instance);
				foreach (MonoBehaviour mb in instance.GetComponentsInChildren<MonoBehaviour>(true))
					if (mb) Player.Send(mb, "OnDespawned", null);
				instance.gameObject.SetActive(false);
				instance.SetParent(transform);
				pool.despawned.Add(instance);
				return;
			}
			Debug.LogWarning("SpawnPool " + name + ": " + (instance ? instance.name : "null") + " was not spawned here");
		}

		public void DespawnAll()
		{
			foreach (PrefabPool pool in new List<PrefabPool>(prefabPools.Values))
			{
				pool.spawned.RemoveAll(t => t == null);
				foreach (Transform t in pool.spawned.ToArray()) Despawn(t);
			}
		}

		void Update()
		{
			foreach (PrefabPool pool in prefabPools.Values)
			{
				pool.sounds.RemoveAll(s => s == null);
				foreach (AudioSource s in pool.sounds.ToArray())
					if (!s.isPlaying) Despawn(s.transform);
			}
		}
	}

	public class PrefabPool
	{
		public Transform prefab;
		internal readonly List<Transform> spawned = new List<Transform>();
		internal readonly List<Transform> despawned = new List<Transform>();
		internal readonly List<AudioSource> sounds = new List<AudioSource>();

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}
	}

	// the registered prefabs by name
	public class PrefabsDict
	{
		readonly Dictionary<string, Transform> items = new Dictionary<string, Transform>();

		public Transform this[string key] => items[key];
		public int Count => items.Count;
		public bool ContainsKey(string key) => items.ContainsKey(key);
		public bool TryGetValue(string key, out Transform value) => items.TryGetValue(key, out value);

		internal void Set(string key, Transform prefab) { items[key] = prefab; }
	}
}
