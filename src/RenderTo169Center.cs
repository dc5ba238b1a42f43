/*
 * Inspector settings: clip material, blend flag and target aspect, 16:9 by default.
 */
using UnityEngine;

public class RenderTo169Center : MonoBehaviour
{

    public Material clipMat;
    public bool shouldBlend = false;
    public Vector2 clippedAspect = new Vector2(16f, 9f);
}
