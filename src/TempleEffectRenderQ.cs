using UnityEngine;

/// <summary>
/// Hacky script that makes the field "on top of everything" set to a specific render queue, regardless of the material used.
/// </summary>
public class TempleEffectRenderQ : MonoBehaviour
{
    public int renderQueue = 3000;
	private Material mMat;
	
	void Start()
    {
        this.SetRenderQ();
    }

    /// <summary>
    /// Copies the shared material before changing its render queue, so other objects that share
    /// that material keep their order. The copy is destroyed in OnDestroy.
    /// </summary>
    public void SetRenderQ()
    {
        Renderer ren = GetComponent<Renderer>();
        if (ren == null)
        {
            ParticleSystem particle = GetComponent<ParticleSystem>();
            if (particle != null)
            {
                ren = particle.GetComponent<Renderer>();
            }
        }

        if (ren != null)
        {
	        mMat = new Material(ren.sharedMaterial);
	        mMat.renderQueue = renderQueue;
			ren.material = mMat;
        }
    }
	
	void OnDestroy()
    {
        if (mMat != null)
        {
            Destroy(mMat);
        }
    }
}
