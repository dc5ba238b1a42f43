/*
 * Holds a Resources path for a shared actor prefab, used as a cache key.
 */
using UnityEngine;

public class GameCommonName {


    public static string Pig = "ActorPrefab/_New_Role/Pig_7000001";
}
