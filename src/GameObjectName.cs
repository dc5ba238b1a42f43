/*
 * Holds Resources paths of scene prefabs, passed to the pool as cache keys.
 */
using UnityEngine;

public class GameObjectName {
    
    
    public static string MainScene="ScenePrefab/M_MainScene";
    public static string LoginScanec="ScenePrefab/map";
}
