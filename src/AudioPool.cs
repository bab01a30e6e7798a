/*
 * Static wrapper over the PathologicalGames SpawnPool on the scene object named AudioPool; Init
 * must run first, because every other method uses that cached pool.
 */
using UnityEngine;
using PathologicalGames;

public class AudioPool
{
    private static SpawnPool audioPool;

    public static void Init()
    {
        audioPool = GameObject.Find("AudioPool").GetComponent<SpawnPool>();
    }

    public static AudioSource Spawn(string prefab_name)
    {
        Transform tr;
        // An unknown prefab name returns null instead of spawning anything.
        if (audioPool.prefabs.TryGetValue(prefab_name, out tr))
        {
            return audioPool.Spawn(tr.gameObject.GetComponent<AudioSource>());
        }
        return null;
    }

    public static void Despawn(Transform xform)
    {
        audioPool.Despawn(xform);
    }

    public static void DespawnAll()
    {
        audioPool.DespawnAll();
    }

    public static bool ContainsPrefab(string key)
    {
        return audioPool.prefabPools.ContainsKey(key);
    }
}
