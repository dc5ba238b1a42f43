/*
 * On Start, spawns objects from SmartPool under three names, taking two each of "CubeName" and
 * "PigName", and renames every spawn.
 */
using UnityEngine;

public class SmartPoolTest : MonoBehaviour 
{
    void  Start () 
	{
        GameObject cube_1 = SmartPool.Spawn("CubeName");
        cube_1.name = "Cube_1";
        Debug.Log(cube_1);
        GameObject cube_2 = SmartPool.Spawn("CubeName");
        cube_2.name = "Cube_2";
                
        GameObject Pig01 = SmartPool.Spawn("PigName");
        Pig01.name = "pig_01";
        GameObject Pig02 = SmartPool.Spawn("PigName");
        Pig02.name = "pig_02";

        GameObject na01 = SmartPool.Spawn("Name");
        na01.name = "na01"; 
	}
    void Update () 
    {
    }
}
