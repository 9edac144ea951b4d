// Stand-in for the Unity engine: renderers, materials, shaders, textures, meshes, cameras, lights, render settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any non-null name gives a shader here, created once and cached by name, unlike Unity,
        /// which returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (s_Shaders)
            {
                Shader s;
                if (!s_Shaders.TryGetValue(name, out s))
                {
                    s = new Shader();
                    s.m_Name = name;
                    s_Shaders[name] = s;
                }
                return s;
            }
        }

    }

    public sealed class ShaderVariantCollection : Object
    {
        bool m_WarmedUp;
        public bool isWarmedUp { get { return m_WarmedUp; } }
        public void WarmUp() { m_WarmedUp = true; }
    }

    // Keeps every property set on it.
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; m_Name = shader != null ? shader.name : string.Empty; }

        public Material(Material source)
        {
            shader = source.shader;
            m_Name = source.m_Name;
            foreach (KeyValuePair<string, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        T Get<T>(string key, T def) { object v; return m_Props.TryGetValue(key, out v) && v is T ? (T)v : def; }

        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { m_Props[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "#offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "#offset", Vector2.zero); }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        internal byte[] m_Data;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Keeps the bytes; PNG and JPEG headers give the size.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            m_Data = data;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            for (int i = 2; i + 8 < data.Length && data[0] == 0xFF && data[1] == 0xD8; )
            {
                if (data[i] != 0xFF) break;
                byte marker = data[i + 1];
                int len = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xC2)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
                i += 2 + len;
            }
            // Data that is neither PNG nor JPEG still returns true here, keeping the old size,
            // unlike Unity, which returns false for image data it cannot load.
            return true;
        }

        /// <summary>
        /// Does nothing here; Unity uploads the texture's pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh
        {
            get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public bool enabled = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        // The first material; a blank one when the renderer has none.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new Material[] { new Material((Shader)null) };
                // Hands back the shared material itself, unlike Unity, which makes a per-renderer
                // copy on first access.
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }

        /// <summary>
        /// Built from the transform's position and lossy scale rather than the mesh, unlike Unity,
        /// whose bounds enclose the rendered geometry in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];

        public void BakeMesh(Mesh mesh)
        {
            if (sharedMesh == null) { mesh.Clear(); return; }
            // Copies the shared mesh as it is, with no bone pose applied, unlike Unity, which
            // bakes the current skinned shape.
            mesh.vertices = (Vector3[])sharedMesh.vertices.Clone();
            mesh.uv = (Vector2[])sharedMesh.uv.Clone();
            mesh.triangles = (int[])sharedMesh.triangles.Clone();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float depth;

        // The enabled camera tagged "MainCamera" in an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                {
                    if (c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        /// <summary>
        /// Always the main camera here; Unity gives the camera now rendering, or null outside
        /// rendering.
        /// </summary>
        public static Camera current { get { return main; } }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> r = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled) r.Add(c);
                }
                return r.ToArray();
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        // Camera space: x right, y up, z forward (distance in front of the camera).
        Vector3 ToViewport(Vector3 world)
        {
            Vector3 q = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float hx, hy;
            if (orthographic)
            {
                hy = orthographicSize;
                hx = hy * aspect;
            }
            else
            {
                float d = Mathf.Abs(q.z) < 1E-06f ? 1E-06f : q.z;
                hy = d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                hx = hy * aspect;
            }
            return new Vector3((q.x / hx + 1f) * 0.5f, (q.y / hy + 1f) * 0.5f, q.z);
        }

        Vector3 FromViewport(Vector3 v)
        {
            float hx, hy;
            if (orthographic)
            {
                hy = orthographicSize;
                hx = hy * aspect;
            }
            else
            {
                hy = v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                hx = hy * aspect;
            }
            Vector3 q = new Vector3((v.x * 2f - 1f) * hx, (v.y * 2f - 1f) * hy, v.z);
            return transform.position + transform.rotation * q;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = ToViewport(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return FromViewport(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 vp = new Vector3(position.x / pixelWidth, position.y / pixelHeight, 1f);
            if (orthographic)
            {
                return new Ray(FromViewport(new Vector3(vp.x, vp.y, nearClipPlane)), transform.forward);
            }
            Vector3 far = FromViewport(vp);
            // The perspective ray starts at the camera position here, while Unity starts it on the
            // near clip plane.
            return new Ray(transform.position, far - transform.position);
        }
    }

    public sealed class Light : Behaviour
    {
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static Color fogColor = Color.gray;
        public static float fogDensity = 0.01f;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static Color ambientLight = Color.gray;
        public static float ambientIntensity = 1f;
        public static Material skybox;
    }

    public sealed class Font : Object
    {
    }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes;

        public TextAsset() { m_Bytes = new byte[0]; }
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty); }

        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
    }
}
