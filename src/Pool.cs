/*
 * Static wrapper around the one PathologicalGames SpawnPool found on the scene object named
 * ObjectsPool; Init must run before any other call.
 */
using DG.Tweening;

using PathologicalGames;

using UnityEngine;

public class Pool {

	private static SpawnPool globalPool;

	public Pool() {
	}

	public static void Init() {
		globalPool = GameObject.Find("ObjectsPool").GetComponent<SpawnPool>();
	}

	public static Transform GetPoolTransform() {
		return globalPool.transform;
	}

	public static Transform Spawn(string prefab_name) {
		return globalPool.Spawn(prefab_name);
	}

	/// <summary>
	/// Kills the transform's DOTween tweens first so a reused instance does not keep animating.
	/// </summary>
	public static void Despawn(Transform xform) {
		xform.DOKill(false);
		globalPool.Despawn(xform);
	}

	public static void DespawnAll() {
		globalPool.DespawnAll();
	}
}
