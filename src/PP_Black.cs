/*
 * Drives a lens-circle shader. Each frame it either shrinks radiusY by speed per second until
 * maxtime passes, or copies percentage into it. Both radii go to the shader.
 */
using UnityEngine; 

[ExecuteInEditMode]
public class PP_Black : PostProcessBase
{
    float time=0;
    float radiusX=1f;
    float radiusY = 0.99f;

    public bool directSet;
    public float percentage;
    public float speed=1f;

    public float maxtime=1f;

    void OnEnable()
    {
        shader = Shader.Find("Hidden/Aubergine/LensCircle");
        material.SetFloat("_RadiusY", 0.99f);
    }

    void Update()
    {
        if (!directSet)
        {
            this.radiusY -= Time.deltaTime * speed;
            if (this.radiusY < 0f)
            {
                // Adds 10% of a value that is already negative, so -0.2 becomes -0.22.
                this.radiusY += this.radiusY * 0.1f;
            }

            time += Time.deltaTime;
            // After maxtime seconds the component turns itself off and resets radiusY for the next
            // enable.
            if (time > maxtime)
            {
                time = 0;
                enabled = false;
                radiusY = 0.99f;
            }
        }
        else
        {
            radiusY = this.percentage;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_RadiusX", radiusX);
        material.SetFloat("_RadiusY", radiusY);
        Graphics.Blit(source, destination, material);
    }
}
