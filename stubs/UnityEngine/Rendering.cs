// Stand-in for Unity's rendering and audio (UnityEngine): orthographic camera math, renderers,
// materials and shader globals, textures, particles, text meshes, audio. Nothing is drawn or played;
// each keeps the state it is given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public bool orthographic = true, useOcclusionCulling = true, allowHDR = true, allowMSAA = true;
        public float orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        public static Camera main => Host.objects.Where(o => !o.destroyed && o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;
        public Matrix4x4 projectionMatrix => Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
        // Camera space looks down -z, as in OpenGL.
        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;

        public Ray ScreenPointToRay(Vector3 p)
        {
            var x = (p.x / pixelWidth * 2 - 1) * orthographicSize * aspect;
            var y = (p.y / pixelHeight * 2 - 1) * orthographicSize;
            return new Ray(transform.position + transform.rotation * new Vector3(x, y, nearClipPlane), transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / (orthographicSize * aspect) + 1) / 2 * pixelWidth, (local.y / orthographicSize + 1) / 2 * pixelHeight, local.z);
        }

        public void RenderWithShader(Shader shader, string replacementTag) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared, instance;
        public Material sharedMaterial { get => shared; set { shared = value; instance = null; } }
        // Like Unity, reading material gives this renderer its own copy of the shared material.
        public Material material
        {
            get { if (instance == null && shared != null) shared = instance = Instantiate(shared); return instance; }
            set { shared = instance = value; }
        }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

    public class Shader : Object
    {
        static readonly HashSet<string> keywords = new HashSet<string>();
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        public static Shader Find(string name) => new Shader { name = name };
        public static void EnableKeyword(string keyword) => keywords.Add(keyword);
        public static void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public static bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static void SetGlobalTexture(string name, Texture value) => globals[name] = value;
        public static void SetGlobalMatrix(string name, Matrix4x4 value) => globals[name] = value;
        public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out var v) ? (float)v : 0f;
        public static Texture GetGlobalTexture(string name) => globals.TryGetValue(name, out var v) ? (Texture)v : null;
        public static Matrix4x4 GetGlobalMatrix(string name) => globals.TryGetValue(name, out var v) ? (Matrix4x4)v : Matrix4x4.identity;
    }

    public class Material : Object
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; properties = new Dictionary<string, object>(source.properties); name = source.name; }
        protected override Object Clone() => new Material(this);
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => properties[name] = value;
        public Color GetColor(string name) => properties.TryGetValue(name, out var v) ? (Color)v : Color.white;
        public void SetInt(string name, int value) => properties[name] = value;
        public int GetInt(string name) => properties.TryGetValue(name, out var v) ? (int)v : 0;
        public void SetFloat(string name, float value) => properties[name] = value;
        public float GetFloat(string name) => properties.TryGetValue(name, out var v) ? (float)v : 0f;
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7, R8 = 16 }
    public class RenderTexture : Texture
    {
        public RenderTextureFormat format;
        public int depth;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.depth = depth; this.format = format; }
    }

    public static class GL
    {
        public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture) => proj;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextMesh : Component { public string text; public Color color = Color.white; }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }
}
