using UnityEngine;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	public bool generateTriangleStrips = true;
	
	void Start(){
		// Collects filters on this object and its active children.
		Component[] filters=  GetComponentsInChildren (typeof(MeshFilter));
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		
		for (int i=0;i<filters.Length;i++){	
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].GetComponent<Renderer>();
					
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;										
			

			
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				// Maps each mesh into this object's local space, so the grouped geometry lines up
				// under this transform.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++){
					// Extra materials reuse the last submesh. For example, 3 materials on a
					// 2-submesh mesh map to 0, 1, 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
					
					// Instances are grouped by the shared Material reference used as the key.
					System.Collections.ArrayList objects = (System.Collections.ArrayList)hash[materials[m]];
					if (objects != null){
						objects.Add(instance);	
					}
					else {
						objects = new System.Collections.ArrayList ();
						objects.Add(instance);
						hash.Add (materials[m], objects);						
					}
				}
	

			}

		}
	}
}
