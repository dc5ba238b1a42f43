// Stand-in for ParticleScaler (asset-store script that scales an object's particle systems with it):
// it holds the scale settings the game writes.
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
    public float prevScale = 1f;
    public bool alsoScaleGameobject = true;
}
