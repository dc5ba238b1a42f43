/*
 * Swaps this object's MeshRenderer material to TransparentMaterial while Actor is inside the
 * trigger box, and restores the material cached in Start once it leaves. Nothing happens until
 * Actor, a renderer and both materials are present.
 */
using UnityEngine;

public class TransparentByActor : MonoBehaviour
{
    public GameObject Actor;
    public Material BaseMaterial;
    public Material TransparentMaterial;
    public float TriggerX;
    public float TriggerZ;
    
    void Start()
    {
        if (gameObject.GetComponent<MeshRenderer>() != null)
        {
            BaseMaterial = gameObject.GetComponent<MeshRenderer>().material;
        }
    }

    void Update()
    {
        if (Actor != null
            && gameObject.GetComponent<MeshRenderer>() != null
            && BaseMaterial != null
            && TransparentMaterial != null)
        {
            float xOffset = transform.position.x - Actor.transform.position.x;
            float zOffset = transform.position.z - Actor.transform.position.z;

            // The object must be ahead of the actor in z by less than TriggerZ and within TriggerX
            // of it in x, compared squared instead of with Abs. Example: object at (1, 0, 5),
            // actor at (0, 0, 3), TriggerZ 4 and TriggerX 1.5 gives zOffset 2 and 1 < 2.25, so the
            // object turns transparent.
            if (zOffset > 0 && zOffset < TriggerZ && xOffset * xOffset < TriggerX * TriggerX)
            {
                gameObject.GetComponent<MeshRenderer>().material = TransparentMaterial;
                gameObject.GetComponent<MeshRenderer>().materials[0] = TransparentMaterial;
                gameObject.GetComponent<MeshRenderer>().sharedMaterial = TransparentMaterial;
            }
            else if (gameObject.GetComponent<MeshRenderer>().material.shader.name == TransparentMaterial.shader.name)
            {
                gameObject.GetComponent<MeshRenderer>().material = BaseMaterial;
                gameObject.GetComponent<MeshRenderer>().materials[0] = BaseMaterial;
                gameObject.GetComponent<MeshRenderer>().sharedMaterial = BaseMaterial;
            }
        }
    }
}
