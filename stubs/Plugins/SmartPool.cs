// Stand-in for SmartPool (asset-store object pool): each SmartPool component in the scene serves copies of its
// prefab under its pool name.
using System.Collections.Generic;
using UnityEngine;

public class SmartPool : MonoBehaviour
{
    public string PoolName = "";
    public GameObject Prefab;

    private static Dictionary<string, SmartPool> s_Pools = new Dictionary<string, SmartPool>();

    private void Awake()
    {
        s_Pools[PoolName] = this;
    }

    public static GameObject Spawn(string poolName)
    {
        SmartPool pool;
        if (!s_Pools.TryGetValue(poolName, out pool))
        {
            return null;
        }
        return (GameObject)Instantiate(pool.Prefab);
    }
}
