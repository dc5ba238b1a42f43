/*
 * Deactivates its whole object hierarchy at start, then reactivates it after delayTime seconds.
 */
using UnityEngine;

public class Delay : MonoBehaviour
{
    public float delayTime = 1;

    void Start()
    {
        gameObject.SetActiveRecursively(false);
        Invoke("DelayFunc", this.delayTime);
    }

    void DelayFunc()
    {
        gameObject.SetActiveRecursively(true);
    }
}
