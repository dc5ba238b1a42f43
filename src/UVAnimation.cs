/*
 * Scrolls a material's texture offset and changes its tiling at constant rates each frame. When
 * the component is destroyed, it puts back the starting offset and tiling recorded in Start.
 */
using static ClientDefine;
using UnityEngine;

public class UVAnimation : MonoBehaviour
{
    public Vector2 OffsetPerSec;
    public Vector2 TileStepPerSec;
    public Material material;

    /// <summary>
    /// Packs the starting tiling into x and y and the starting offset into z and w.
    /// </summary>
    Vector4 originOffsetTiling;

    void Start()
    {
        if (material != null && material.mainTexture != null)
        {
            originOffsetTiling.z = material.mainTextureOffset.x;
            originOffsetTiling.w = material.mainTextureOffset.y;
            originOffsetTiling.x = material.mainTextureScale.x;
            originOffsetTiling.y = material.mainTextureScale.y;
        }

        // Falls back to the MeshRenderer's material when none is assigned; this runs after the
        // snapshot step above.
        if (material == null)
        {
            material = GetComponent<MeshRenderer>().material;
        }
    }

    void Update()
    {
        if (material == null)
        {
            material = GetComponent<MeshRenderer>().material;
        }

        // Rates are per second: OffsetPerSec (0.5, 0) at 50 frames per second adds 0.01 per frame,
        // 0.5 each second.
        Vector2 v = material.mainTextureOffset + OffsetPerSec * Time.deltaTime;
        material.mainTextureOffset = v;

        v = material.mainTextureScale + TileStepPerSec * Time.deltaTime;
        material.mainTextureScale = v;
    }

    void Reset()
    {
        if (material != null && material.mainTexture != null)
        {
            Vector2 v;

            v.x = originOffsetTiling.z;
            v.y = originOffsetTiling.w;
            material.mainTextureOffset = v;

            v.x = originOffsetTiling.x;
            v.y = originOffsetTiling.y;
            material.mainTextureScale = v;
        }
    }
    void OnDestroy()
    {
        Reset();
    }
}
