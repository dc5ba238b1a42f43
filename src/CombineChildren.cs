/*
 * Merges the meshes under this object into one combined mesh per material at startup. Start walks
 * every MeshFilter in the hierarchy and groups mesh instances by shared material in a hashtable.
 * It disables the original renderers, then passes each group to MeshCombineUtility.Combine. The
 * result goes on this object, or on new children when there are several materials.
 */
using UnityEngine;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	public bool generateTriangleStrips = true;
	
	void Start(){
		Component[] filters=  GetComponentsInChildren (typeof(MeshFilter));
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		
		for (int i=0;i<filters.Length;i++){	
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].GetComponent<Renderer>();
					
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;										
			

			
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				// Maps the child mesh from its own space, through world space, into this object's
				// local space, so the combined mesh lines up when it is drawn under this
				// transform.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++){
					// Materials beyond the mesh's submeshes reuse the last submesh: with 3
					// materials and 2 submeshes, m = 0, 1, 2 gives indices 0, 1, 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
					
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
				// The combined mesh draws it from now on.
				curRenderer.enabled = false;

			}

		}

		// One mesh for each material: on this object when there is one material, else on a child for each.
		foreach (System.Collections.DictionaryEntry de in hash){
			System.Collections.ArrayList elements = (System.Collections.ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			GameObject go = gameObject;
			// Children get an identity local transform because the vertices are already in this
			// object's space.
			if (hash.Count > 1){
				go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
			}
			if (go.GetComponent<MeshFilter>() == null)
				go.AddComponent<MeshFilter>();
			if (go.GetComponent<MeshRenderer>() == null)
				go.AddComponent<MeshRenderer>();
			go.GetComponent<MeshFilter>().mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			go.GetComponent<MeshRenderer>().material = (Material)de.Key;
			go.GetComponent<MeshRenderer>().enabled = true;
		}
	}
}
