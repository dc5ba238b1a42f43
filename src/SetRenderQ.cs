/*
 * Gives the object's renderer its own copy of its shared material with a chosen render queue, so
 * drawing order changes without touching other users of that material.
 */
using UnityEngine;

public class SetRenderQ : MonoBehaviour {

    public int renderQueue=3000;

    private Material mMat = null;

    // Use this for initialization
    void Start()
    {
        Renderer rend = GetComponent<Renderer>();
        if (rend == null)
        {
            ParticleSystem particle = GetComponent<ParticleSystem>();
            if (particle != null)
            {
                rend = particle.GetComponent<Renderer>();
            }
        }
        if (rend != null)
        {
            // Copying sharedMaterial leaves the shared asset unchanged, and the default of 3000 is
            // Unity's Transparent queue.
            mMat = new Material(rend.sharedMaterial);
            mMat.renderQueue = renderQueue;
            rend.material = mMat;
        }
    }

    void OnDestroy()
    {
        if (mMat!=null)
        {
            // Only the copy made in Start is destroyed, and the shared material stays intact.
            Destroy(mMat);
        }
    }
}
