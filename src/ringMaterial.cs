/*
 * Keeps a private timer and two public thresholds of three and six seconds.
 */
using UnityEngine;

public class ringMaterial : MonoBehaviour
{
    private float time;
    public float changetime1 = 3f;
    public float changetime2 = 6f;

    private void Update()
    {
        
    }


}
