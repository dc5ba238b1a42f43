/*
 * Multiplies the start size and speed of each child particle system by the object's world x scale
 * once at Start; with lossyScale.x 2, a start size of 0.5 becomes 1.
 */
using UnityEngine;

public class WeaponParticalScale : MonoBehaviour
{
    void Start()
    {
        float scale = gameObject.transform.lossyScale.x;
        var particles = GetComponentsInChildren<ParticleSystem>();

        foreach (var p in particles)
        {
            p.startSize = p.startSize * scale;
            p.startSpeed = p.startSpeed * scale;
        }

    }
}
