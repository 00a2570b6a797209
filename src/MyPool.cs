using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool of the scene: copies of its prefabs are spawned by name and deactivated for reuse.
/// </summary>
public class MyPool : MonoBehaviour
{
    public string poolName;

    public GameObject[] prefabs;

    private static Dictionary<string, MyPool> pools = new Dictionary<string, MyPool>();

    private List<Transform> spawned = new List<Transform>();

    /// <summary>
    /// The pool is found by name in the scene the first time it is asked for, and again once
    /// its scene is gone.
    /// </summary>
    private static MyPool Get(string pool)
    {
        MyPool found;
        if (!pools.TryGetValue(pool, out found) || found == null)
        {
            foreach (MyPool item in FindObjectsOfType<MyPool>())
            {
                if (item.poolName == pool)
                {
                    found = item;
                }
            }
            pools[pool] = found;
        }
        return found;
    }

    public static Transform SpawnObj(string pool, string name, Vector3 position, Quaternion rotation)
    {
        MyPool myPool = Get(pool);
        Transform trans = myPool.spawned.Find(x => x != null && x.name == name && !x.gameObject.activeSelf);
        if (trans == null)
        {
            GameObject prefab = System.Array.Find(myPool.prefabs, x => x.name == name);
            trans = Instantiate(prefab).transform;
            trans.name = name;
            trans.SetParent(myPool.transform);
            myPool.spawned.Add(trans);
        }
        trans.position = position;
        trans.rotation = rotation;
        trans.gameObject.SetActive(true);
        return trans;
    }

    public static void DespawnObj(string pool, Transform trans)
    {
        trans.gameObject.SetActive(false);
    }
}
