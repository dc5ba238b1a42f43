// Stand-in for the Unity engine's rendering types (renderers, materials, shaders, textures, meshes, cameras, lights,
// lightmaps, Graphics/GL). Nothing is drawn: each object keeps what is set on it; cameras project points with real math.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
    }

    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2,
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public bool isSupported
        {
            get { return true; }
        }

        // Every shader exists: the one named so, made the first time it is asked for.
        public static Shader Find(string name)
        {
            // Unlike Unity, which returns null for a name it does not know, this never returns
            // null.
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        // A blank material of the missing art, with a blank shader.
        internal Material()
        {
            shader = Shader.Find(string.Empty);
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        // The engine compiles the shader source; here the material keeps a shader named as the source names it.
        public Material(string contents)
        {
            string n = contents;
            int q = contents.IndexOf('"');
            int e = q >= 0 ? contents.IndexOf('"', q + 1) : -1;
            if (e > q)
            {
                n = contents.Substring(q + 1, e - q - 1);
            }
            shader = Shader.Find(n);
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public bool HasProperty(string propertyName)
        {
            // This is true for _Color, _MainTex and any property already set on the material,
            // unlike Unity, which answers from the shader's declared properties.
            return propertyName == "_Color" || propertyName == "_MainTex" || m_Floats.ContainsKey(propertyName)
                || m_Colors.ContainsKey(propertyName) || m_Vectors.ContainsKey(propertyName) || m_Textures.ContainsKey(propertyName);
        }

        public void SetFloat(string propertyName, float value)
        {
            m_Floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float f;
            return m_Floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        public void SetInt(string propertyName, int value)
        {
            SetFloat(propertyName, value);
        }

        public int GetInt(string propertyName)
        {
            return (int)GetFloat(propertyName);
        }

        public void SetColor(string propertyName, Color color)
        {
            m_Colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : (propertyName == "_Color" ? Color.white : Color.clear);
        }

        public void SetVector(string propertyName, Vector4 vector)
        {
            m_Vectors[propertyName] = vector;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            m_Textures[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return m_Textures.TryGetValue(propertyName, out t) ? t : null;
        }

        private void SetTextureOffset(string propertyName, Vector2 offset)
        {
            m_Offsets[propertyName] = offset;
        }

        private Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return m_Offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }

        private void SetTextureScale(string propertyName, Vector2 scale)
        {
            m_Scales[propertyName] = scale;
        }

        private Vector2 GetTextureScale(string propertyName)
        {
            Vector2 v;
            return m_Scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            shader = mat.shader;
            renderQueue = mat.renderQueue;
            m_Floats = new Dictionary<string, float>(mat.m_Floats);
            m_Colors = new Dictionary<string, Color>(mat.m_Colors);
            m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(mat.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(mat.m_Scales);
        }

        public bool SetPass(int pass)
        {
            // This is always true, unlike Unity, which returns false when the pass cannot be set
            // up.
            return true;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color[] m_Pixels;

        internal Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[Math.Max(0, width * height)];
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0)
            {
                return Color.clear;
            }
            // Out-of-range coordinates are always clamped here, unlike Unity, which clamps or
            // repeats them by the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height)
            {
                m_Pixels[y * width + x] = color;
            }
        }

        public void Apply()
        {
        }
    }

    // Counts as created once something has been drawn into it (a blit, a camera's render).
    public class RenderTexture : Texture
    {
        internal bool m_Created;

        internal RenderTexture() : this(256, 256, 0)
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        public static RenderTexture active { get; set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            // Each call makes a new texture, unlike Unity, which reuses pooled ones;
            // ReleaseTemporary does nothing.
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }

        public bool IsCreated()
        {
            return m_Created;
        }

        public void DiscardContents()
        {
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public int subMeshCount { get; set; } = 1;

        // Joins the meshes' vertices (moved by each transform) and triangles into this one.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
        {
            List<Vector3> verts = new List<Vector3>();
            List<Vector3> norms = new List<Vector3>();
            List<int> tris = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null)
                {
                    continue;
                }
                int start = verts.Count;
                foreach (Vector3 v in ci.mesh.vertices)
                {
                    verts.Add(ci.transform.MultiplyPoint3x4(v));
                }
                foreach (Vector3 n in ci.mesh.normals)
                {
                    norms.Add(ci.transform.MultiplyVector(n).normalized);
                }
                foreach (int t in ci.mesh.triangles)
                {
                    tris.Add(start + t);
                }
            }
            vertices = verts.ToArray();
            normals = norms.ToArray();
            triangles = tris.ToArray();
            // subMeshIndex is never read, and all triangles stay in one list even when
            // subMeshCount is set above one, unlike Unity, which gives each instance its own
            // submesh when mergeSubMeshes is false.
            subMeshCount = mergeSubMeshes ? 1 : combine.Length;
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class MeshFilter : Component
    {
        private Mesh m_Mesh;
        private bool m_Instanced;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set
            {
                m_Mesh = value;
                m_Instanced = false;
            }
        }

        // The first read gives this filter its own copy of the shared mesh, as in the engine.
        public Mesh mesh
        {
            get
            {
                if (!m_Instanced)
                {
                    Mesh copy = new Mesh();
                    if (m_Mesh != null)
                    {
                        copy.name = m_Mesh.name + " Instance";
                        copy.vertices = (Vector3[])m_Mesh.vertices.Clone();
                        copy.normals = (Vector3[])m_Mesh.normals.Clone();
                        copy.triangles = (int[])m_Mesh.triangles.Clone();
                        copy.subMeshCount = m_Mesh.subMeshCount;
                    }
                    m_Mesh = copy;
                    m_Instanced = true;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_Instanced = true;
            }
        }
    }

    public class Renderer : Component
    {
        // A renderer of the missing art holds one blank material until the code gives it others.
        private Material[] m_Materials = { new Material() };
        private bool[] m_Instanced = { false };

        public bool enabled { get; set; } = true;
        public int lightmapIndex { get; set; } = -1;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    sharedMaterials = new Material[] { value };
                    return;
                }
                m_Materials[0] = value;
                m_Instanced[0] = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = (Material[])value.Clone();
                m_Instanced = new bool[m_Materials.Length];
            }
        }

        // Reading material(s) gives this renderer its own copies of the shared ones, as in the engine.
        public Material material
        {
            get { return m_Materials.Length > 0 ? Instance(0) : null; }
            set
            {
                sharedMaterial = value;
                m_Instanced[0] = true;
            }
        }

        public Material[] materials
        {
            get
            {
                Material[] result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = Instance(i);
                }
                return result;
            }
            set
            {
                sharedMaterials = value;
                for (int i = 0; i < m_Instanced.Length; i++)
                {
                    m_Instanced[i] = true;
                }
            }
        }

        private Material Instance(int i)
        {
            if (!m_Instanced[i] && m_Materials[i] != null)
            {
                Material copy = new Material(m_Materials[i]);
                copy.name = m_Materials[i].name + " (Instance)";
                m_Materials[i] = copy;
                m_Instanced[i] = true;
            }
            return m_Materials[i];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> m_Positions = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            // The list grows to fit any index, unlike Unity, which keeps a set positionCount and
            // does not grow for an index past it.
            while (m_Positions.Count <= index)
            {
                m_Positions.Add(Vector3.zero);
            }
            m_Positions[index] = position;
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    public class Camera : Behaviour
    {
        private float m_Aspect = -1f;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }

        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (pixelHeight > 0f ? pixelWidth / pixelHeight : 1f); }
            set { m_Aspect = value; }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                Rect r = rect;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
        }

        private float pixelWidth { get { return pixelRect.width; } }
        private float pixelHeight { get { return pixelRect.height; } }

        // The first enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get { return Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled); }
        }

        public void Render()
        {
            if (targetTexture != null)
            {
                targetTexture.m_Created = true;
            }
        }

        // Camera space: +z looks forward from the camera's position; scale is not applied, as in the engine.
        private Vector3 ToLocal(Vector3 world)
        {
            return Quaternion.Inverse(transform.rotation) * (world - transform.position);
        }

        private Vector3 ToWorld(Vector3 local)
        {
            return transform.position + transform.rotation * local;
        }

        private float HalfHeightAt(float distance)
        {
            return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = ToLocal(position);
            float hh = HalfHeightAt(l.z);
            if (hh == 0f)
            {
                return new Vector3(0.5f, 0.5f, l.z);
            }
            return new Vector3(l.x / (hh * aspect) * 0.5f + 0.5f, l.y / hh * 0.5f + 0.5f, l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeightAt(position.z);
            return ToWorld(new Vector3((position.x - 0.5f) * 2f * hh * aspect, (position.y - 0.5f) * 2f * hh, position.z));
        }

        private Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        private Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        private Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 p = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(p, transform.rotation * Vector3.forward);
            }
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            // The perspective ray starts at the camera's position, unlike Unity, where it starts
            // on the near clip plane.
            return new Ray(transform.position, far - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }

    public class Light : Behaviour
    {
        public float range { get; set; } = 10f;
        public LightShadows shadows { get; set; }
        public int cullingMask { get; set; } = -1;
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
    }

    public sealed class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    public sealed class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
    }

    public sealed class QualitySettings
    {
        private static int s_Level = 2;

        public static int masterTextureLimit { get; set; }

        // Logged, as the device's settings would show the level chosen.
        public static void SetQualityLevel(int index)
        {
            s_Level = index;
            Console.WriteLine("QualitySettings.SetQualityLevel(" + index + ")");
        }
    }

    public sealed class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (dest != null)
            {
                dest.m_Created = true;
            }
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            // The material is ignored; the destination only becomes created.
            Blit(source, dest);
        }

        /// <summary>
        /// Unlike Blit, this leaves the destination not created, where Unity draws into it.
        /// </summary>
        public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets)
        {
        }

        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
        {
        }
    }

    public sealed class GL
    {
        public const int LINES = 1;

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Vertex(Vector3 v)
        {
        }

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void MultMatrix(Matrix4x4 mat)
        {
        }
    }
}
