/*
 * Whenever it is enabled, hides each listed object and shows it again delayTime seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class DelayActive : MonoBehaviour
{
    public float delayTime = 1;

    public List<GameObject> ObjList = new List<GameObject>();

    /// <summary>
    /// OnEnable runs on every activation, so enabling again restarts the hide-then-show cycle; null
    /// entries in the list are skipped.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] != null)
            {
                ObjList[i].SetActive(false);
            }
        }

        Invoke("DelayFunc", this.delayTime);
    }

    void DelayFunc()
    {
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] != null)
            {
                ObjList[i].SetActive(true);
            }
        }
    }
}
