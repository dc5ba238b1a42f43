// Stand-in for Standard Assets' MeshCombineUtility: the MeshInstance record CombineChildren fills.
using UnityEngine;

public class MeshCombineUtility
{
    public struct MeshInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }
}
