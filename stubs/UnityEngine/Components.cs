// Stand-in for Unity's built-in components and asset types (UnityEngine): Camera with the plain
// screen mapping (screen x, y = world x, y), Physics.Raycast against BoxColliders, LayerMask, audio (prints
// `[sound] <clip>`), Animation, ParticleSystem, renderers, meshes, materials, textures, sprites,
// TextAsset and TextMesh.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    // The camera: orthographic at the origin, screen (x, y) = world (x, y).
    public class Camera : Behaviour
    {
        public bool orthographic = true;

        public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        public static Camera[] allCameras { get { return Engine.Behaviours.OfType<Camera>().Where(c => c.isActiveAndEnabled).ToArray(); } }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, -10000f), Vector3.forward); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x, p.y, 0f); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }

    [Serializable]
    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "InputArea", "Pan" };
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < s_Names.Length ? s_Names[layer] ?? "" : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        // Nearest first: the enabled BoxColliders on active objects of the masked layers.
        static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.Objects.ToArray())
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    if (!box.enabled) continue;
                    Vector3 c = box.transform.TransformPoint(box.center), s = Vector3.Scale(box.size, box.transform.lossyScale);
                    float near = 0f, far = maxDistance;
                    for (int i = 0; i < 3 && near <= far; i++)
                    {
                        float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Math.Abs(s[i]) / 2f, hi = c[i] + Math.Abs(s[i]) / 2f;
                        if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) near = float.PositiveInfinity; continue; }
                        float t1 = (lo - o) / d, t2 = (hi - o) / d;
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                    if (near <= far) hits.Add(new RaycastHit { collider = box, distance = near, point = ray.GetPoint(near) });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
    public class Collision { }

    public class AudioClip : Object
    {
        public float length;
        public int frequency, channels, samples;

        internal static AudioClip FromFile(byte[] data, string ext)
        {
            var clip = new AudioClip();
            try
            {
                if (ext == ".wav")
                {
                    int blockAlign = 0;
                    for (int i = 12; i + 8 <= data.Length; i += 8 + BitConverter.ToInt32(data, i + 4))
                    {
                        string id = Encoding.ASCII.GetString(data, i, 4);
                        if (id == "fmt ") { clip.channels = BitConverter.ToInt16(data, i + 10); clip.frequency = BitConverter.ToInt32(data, i + 12); blockAlign = BitConverter.ToInt16(data, i + 20); }
                        if (id == "data" && blockAlign > 0) { clip.samples = Math.Min(BitConverter.ToInt32(data, i + 4), data.Length - i - 8) / blockAlign; break; }
                    }
                }
                else
                {
                    int v = IndexOf(data, "\u0001vorbis", 0);
                    int last = data.Length;
                    while ((last = LastIndexOf(data, "OggS", last - 1)) >= 0 && BitConverter.ToInt64(data, last + 6) < 0) { }
                    if (v >= 0) { clip.channels = data[v + 11]; clip.frequency = BitConverter.ToInt32(data, v + 12); }
                    if (last >= 0) clip.samples = (int)BitConverter.ToInt64(data, last + 6);
                }
            }
            catch (ArgumentException) { }
            if (clip.frequency > 0) clip.length = (float)clip.samples / clip.frequency;
            return clip;
        }
        static int IndexOf(byte[] d, string s, int from)
        {
            for (int i = from; i <= d.Length - s.Length; i++) if (Match(d, s, i)) return i;
            return -1;
        }
        static int LastIndexOf(byte[] d, string s, int from)
        {
            for (int i = Math.Min(from, d.Length - s.Length - 14); i >= 0; i--) if (Match(d, s, i)) return i;
            return -1;
        }
        static bool Match(byte[] d, string s, int at) { for (int j = 0; j < s.Length; j++) if (d[at + j] != s[j]) return false; return true; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake = true;
        public float volume = 1f, pitch = 1f;
        [NonSerialized] bool m_Playing, m_Paused;
        [NonSerialized] double m_End, m_OneShotEnd;

        public bool isPlaying
        {
            get { double now = Time.s_Unscaled; return !m_Paused && (m_Playing && (loop || now < m_End) || now < m_OneShotEnd); }
        }
        bool CanPlay(AudioClip c)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return false; }
            return c != null;
        }
        static double Length(AudioClip c, float pitch) { return c.length / Math.Max(Math.Abs(pitch), 0.01f); }
        public void Play()
        {
            if (!CanPlay(clip)) return;
            m_Playing = true; m_Paused = false;
            m_End = Time.s_Unscaled + Length(clip, pitch);
            if (!mute) Console.Out.WriteLine("[sound] " + clip.name);
        }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (!CanPlay(c)) return;
            m_OneShotEnd = Math.Max(m_OneShotEnd, Time.s_Unscaled + Length(c, pitch));
            if (!mute) Console.Out.WriteLine("[sound] " + c.name);
        }
        public void Stop() { m_Playing = false; m_Paused = false; m_OneShotEnd = 0; }
        public void Pause() { m_Paused = true; }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        internal double m_Start;
        internal bool m_Playing;
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }
        public float time { get { return m_Playing ? (float)(Time.s_Time - m_Start) * speed : 0f; } set { m_Start = Time.s_Time - value / (speed == 0 ? 1 : speed); } }
        internal bool isPlaying
        {
            get
            {
                WrapMode w = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode;
                return m_Playing && (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || Math.Abs(time) < length);
            }
        }
        internal void Play() { m_Playing = true; m_Start = Time.s_Time; }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        [NonSerialized] readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                if (m_States.TryGetValue(name, out AnimationState s)) return s;
                AnimationClip c = GetClip(name);
                return c == null ? null : m_States[name] = new AnimationState { clip = c, name = name, wrapMode = wrapMode };
            }
        }
        public AnimationClip GetClip(string name)
        {
            if (m_States.TryGetValue(name, out AnimationState s)) return s.clip;
            return clip != null && clip.name == name ? clip : clips.FirstOrDefault(c => c != null && c.name == name);
        }
        public bool IsPlaying(string name) { return m_States.TryGetValue(name, out AnimationState s) && s.isPlaying; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null || !isActiveAndEnabled) return false;
            foreach (AnimationState s in m_States.Values) s.m_Playing = false;
            state.Play();
            return true;
        }
        public void Stop() { foreach (AnimationState s in m_States.Values) s.m_Playing = false; }
        void OnEnable() { if (playAutomatically) Play(); }
        void OnDisable() { Stop(); }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public MinMaxCurve(float constant) : this() { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        // Unity's module: a handle whose setters write to its system.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
            public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value.constant; } }
            public float startSizeMultiplier { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
        }

        internal float m_Duration = 5f, m_SimulationSpeed = 1f, m_StartSize = 1f;
        internal bool m_Loop = true;
        [NonSerialized] bool m_Playing, m_Paused;
        [NonSerialized] double m_Start;

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return m_Playing && !m_Paused && (m_Loop || (Time.s_Time - m_Start) * m_SimulationSpeed < m_Duration); } }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (!p.m_Paused) p.m_Start = Time.s_Time;
                p.m_Playing = true; p.m_Paused = false;
            }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Playing = p.m_Paused = false; }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Paused = p.m_Playing; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] bool m_Instanced;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; m_Instanced = false; }
        }
        // Reading material gives this renderer its own copy, as in Unity.
        public Material material
        {
            get
            {
                if (!m_Instanced && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); m_Instanced = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; m_Instanced = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale = 2f, velocityScale;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
    }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] bool m_Instanced;
        public Mesh mesh
        {
            get
            {
                if (!m_Instanced && sharedMesh != null) { sharedMesh = (Mesh)Object.Instantiate(sharedMesh); m_Instanced = true; }
                return sharedMesh;
            }
            set { sharedMesh = value; m_Instanced = true; }
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1;
            return id;
        }
        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader { name = name, m_IsAsset = true };
            return s;
        }
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<int, float> m_Values = new Dictionary<int, float>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            foreach (var p in source.m_Values) m_Values[p.Key] = p.Value;
        }
        internal Material() { }

        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int id) { return m_Values.TryGetValue(id, out float v) ? v : 0f; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int id, float value) { m_Values[id] = value; }
        public bool SetPass(int pass) { return true; }
    }

    public class Texture : Object
    {
        public int width, height;
    }
    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal static Texture2D FromPng(byte[] d)
        {
            bool png = d.Length >= 24 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G';
            int At(int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
            return png ? new Texture2D(At(16), At(20)) : new Texture2D(0, 0);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name, m_IsAsset = texture.m_IsAsset };
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public byte[] bytes { get { return m_Bytes; } }
        public string text
        {
            get
            {
                int bom = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, bom, m_Bytes.Length - bom);
            }
        }
        public override string ToString() { return text; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
}
