/*
 * Draws the mesh's triangle edges and its vertex normals as GL lines in the object's local space,
 * in edit mode as well as play mode. Start builds a hidden line material, copies the vertices and
 * normals, and unrolls the triangle indices into a flat list of three corners per triangle.
 * OnRenderObject then emits three edges per triangle and one segment per normal.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[AddComponentMenu("Draw Mesh Line")]
public class DrawMeshLineAndNormal : MonoBehaviour
{

    private Vector3[] vertices;
    private Vector3[] normals;
    private Material lineMaterial;
    public float NormalSet = 1f;

    private List<Vector3> lines = new List<Vector3>();
    void Start() 
    {
        // The material comes from inline shader text with alpha blending, no depth writes and
        // front-face culling.
        lineMaterial = new Material("Shader \"Lines/Colored Blended\" { Properties {_Color(\"Color\", Color) = (1,1,1,1)}" 
                                        + " SubShader { Pass { Blend SrcAlpha OneMinusSrcAlpha ZWrite Off Cull Front Fog { Mode Off } } } }");
        lineMaterial.hideFlags = HideFlags.HideAndDontSave;
        lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        MeshFilter mf = gameObject.GetComponent<MeshFilter>();
        Mesh mesh = mf.sharedMesh;
        vertices = mesh.vertices;

        Vector3[] meshNormals = mesh.normals;
        Vector3[] newNormals = new Vector3[meshNormals.Length];
        for (int i = 0; i < meshNormals.Length; i++)
        {
            newNormals[i] = meshNormals[i];
        }



        normals = newNormals;
        int[] triangles = mesh.triangles;
        for (int i = 0; i < triangles.Length / 3; i++)
        {
            lines.Add(vertices[triangles[i * 3]]);
            lines.Add(vertices[triangles[i * 3 + 1]]);
            lines.Add(vertices[triangles[i * 3 + 2]]);
        }

    }
    void OnRenderObject() 
	{
        lineMaterial.SetPass(0);
        GL.PushMatrix();
        // Multiplying by localToWorldMatrix makes the stored local-space points follow the
        // object's transform.
        GL.MultMatrix(transform.localToWorldMatrix);

        GL.Begin(GL.LINES);
        // Each triangle a, b, c becomes the pairs a-b, b-c and c-a, so edges shared by two
        // triangles are drawn twice.
        for (int i = 0; i < lines.Count / 3; i++)
        {
            GL.Vertex(lines[i * 3]);
            GL.Vertex(lines[i * 3 + 1]);
            GL.Vertex(lines[i * 3 + 1]);
            GL.Vertex(lines[i * 3 + 2]);
            GL.Vertex(lines[i * 3 + 2]);
            GL.Vertex(lines[i * 3]);
        }
        for (int i = 0; i < vertices.Length; i++)
        {
            GL.Vertex(vertices[i]);
            // NormalSet scales the drawn length; with a value of 2, each segment is twice the
            // stored normal's length.
            GL.Vertex(vertices[i] + normals[i] * NormalSet);
        }
        GL.End();
        GL.PopMatrix();
    }
}
