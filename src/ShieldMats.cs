/*
 * Switches a shield and three star renderers between normal and gray materials. isGray sets every
 * renderer through sharedMaterial; starCount makes the first stars normal and the rest gray
 * through material.
 */
using UnityEngine;

public class ShieldMats : MonoBehaviour
{
    public SkinnedMeshRenderer shield;
    public MeshRenderer[] stars = new MeshRenderer[3];
    public Material normalStar;
    public Material grayStar;
    public Material normalShield;
    public Material grayShield;

    private bool _gray = false;
    public bool isGray
    {
        get { return _gray; }
        set
        {
            _gray = value;
            if (_gray)
            {
                shield.sharedMaterial = grayShield;
                foreach (MeshRenderer mr in stars)
                {
                    mr.sharedMaterial = grayStar;
                }
            }
            else
            {
                shield.sharedMaterial = normalShield;
                foreach (MeshRenderer mr in stars)
                {
                    mr.sharedMaterial = normalStar;
                }
            }
        }
    }

    /// <summary>
    /// Write-only and independent of isGray. For example, 2 makes stars 0 and 1 normal and star 2
    /// gray; a negative value grays all three, and a value above 3 throws on stars[3].
    /// </summary>
    public int starCount
    {
        set
        {
            int i = 0;
            for (; i < value; i++)
            {
                stars[i].material = normalStar;
            }
            for (; i < 3; i++)
            {
                stars[i].material = grayStar;
            }
        }
    }
}
