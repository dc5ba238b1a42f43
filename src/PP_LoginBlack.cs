/*
 * Plays an opening lens-circle effect centred on lightSource's on-screen position. Each frame the
 * horizontal radius widens and the vertical radius climbs from -2.99 toward 0.99. The component
 * disables itself when radiusY passes 0.99 or maxtime seconds elapse, whichever comes first.
 * lightSource and a Camera on the same object must be set before enabling.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PP_LoginBlack : PostProcessBase
{
    public Transform lightSource;
    private Vector3 lightSPos;
    private float radiusX = 1.0f;
    private float radiusY = -2.99f;
    public float speed = 1.0f;
    float time;
    public float maxtime = 1;

    void OnEnable()
    {
        shader = Shader.Find("Hidden/Aubergine/LoginLensCircle");
        material.SetFloat("_RadiusY", -2.99f);
        // WorldToViewportPoint gives 0..1 screen coordinates plus depth, which the shader reads as
        // _ObjPos.
        lightSPos = GetComponent<Camera>().WorldToViewportPoint(lightSource.position);
    }

    void Update()
    {
        lightSPos = GetComponent<Camera>().WorldToViewportPoint(lightSource.position);
        radiusY += Time.deltaTime * speed;

        time = time + Time.deltaTime;
        if (time > maxtime)
        {
            time = 0;
            this.enabled = false;
            // radiusY is reset for the next enable, but radiusX keeps its widened value.
            radiusY = -2.99f;
            return;
        }

        if (radiusY < 0.99f)
        {
            if (radiusX < 2)
            {
                // Grows by 0.01 per frame, not per second, so the widening speed depends on frame
                // rate.
                radiusX += 0.01f;
            }

            if (radiusY < 0)
            {
                radiusY -= radiusY * 0.08f;
            }
        }
        else
        {
            time = 0;
            this.enabled = false;
            radiusY = -2.99f;
        }
    }

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_RadiusX", radiusX);
        material.SetFloat("_RadiusY", radiusY);
        material.SetVector("_ObjPos", lightSPos);
        Graphics.Blit(source, destination, material);
    }
}
