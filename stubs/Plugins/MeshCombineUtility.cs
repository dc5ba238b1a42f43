// Stand-in for Standard Assets' MeshCombineUtility: the MeshInstance record CombineChildren fills, and Combine, which
// joins the instances' meshes, each moved by its transform, into one (nothing is drawn: strips are not built).
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
    public struct MeshInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
    {
        List<CombineInstance> parts = new List<CombineInstance>();
        foreach (MeshInstance instance in combines)
        {
            CombineInstance part = new CombineInstance();
            part.mesh = instance.mesh;
            part.subMeshIndex = instance.subMeshIndex;
            part.transform = instance.transform;
            parts.Add(part);
        }
        Mesh mesh = new Mesh();
        mesh.name = "Combined Mesh";
        mesh.CombineMeshes(parts.ToArray(), true);
        return mesh;
    }
}
