/*
 * On start, loads the main scene prefab and the pig prefab through the shared pool, which caches
 * each by path, and instantiates both.
 */
using UnityEngine;

public class PoolMain : MonoBehaviour
{


    void Start()
    {

        UnityEngine.Object obj1 = PoolMananger.Instance.GetCommonObjectByName(GameObjectName.MainScene);
        GameObject.Instantiate(obj1);



        UnityEngine.Object obj3 = PoolMananger.Instance.CommonGameObjectByName(GameCommonName.Pig);
        GameObject.Instantiate(obj3);

    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
