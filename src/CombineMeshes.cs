/*
 * Merges the meshes of this object and all its children into one new mesh on this object's own
 * MeshFilter at start.
 */
using UnityEngine;

public class CombineMeshes : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        int i = 0;
        while (i < meshFilters.Length)
        {
            combine[i].mesh = meshFilters[i].mesh;
            // Each child's local-to-world matrix times this object's world-to-local matrix puts
            // its vertices in this object's space.
            combine[i].transform = transform.worldToLocalMatrix * meshFilters[i].transform.localToWorldMatrix;
            i++;
        }
        transform.GetComponent<MeshFilter>().sharedMesh = new Mesh();
        // Passing true merges everything into a single submesh.
        transform.GetComponent<MeshFilter>().sharedMesh.CombineMeshes(combine, true);
        int subMeshCount = transform.GetComponent<MeshFilter>().mesh.subMeshCount;
        Debug.Log("SubMeshCount: " + subMeshCount);

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
