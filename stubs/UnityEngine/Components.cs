// Stand-in for Unity's built-in components and asset types (UnityEngine): Camera with the plain
// screen mapping (screen x, y = world x, y), Physics.Raycast against BoxColliders, LayerMask, audio (prints
// `[sound] <clip>`), Animation, ParticleSystem (prints `[effect] <object>`), renderers, meshes,
// materials, textures, sprites, TextAsset and TextMesh.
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
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        public static Camera[] allCameras { get { return Engine.Behaviours.OfType<Camera>().Where(c => c.isActiveAndEnabled).ToArray(); } }

        /// <summary>
        /// Ignores the camera's own position and projection: the ray always starts far behind the
        /// screen point and points along +z, whereas Unity builds the ray from the camera's
        /// transform and settings.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, -10000f), Vector3.forward); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x, p.y, 0f); }
    }

    [Serializable]
    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table, so NameToLayer gives -1 for any name missing
        /// here; Unity reads the names set in the project.
        /// </summary>
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "InputArea", "Pan" };
        int m_Mask;
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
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
                    Vector3 c = box.transform.position, s = Vector3.Scale(box.size, box.transform.lossyScale);
                    // near starts at 0, so a box that the ray starts inside still counts as a hit
                    // at distance 0; Unity's raycast does not report colliders that contain the
                    // ray's origin.
                    float near = 0f, far = maxDistance;
                    for (int i = 0; i < 3 && near <= far; i++)
                    {
                        float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Math.Abs(s[i]) / 2f, hi = c[i] + Math.Abs(s[i]) / 2f;
                        if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) near = float.PositiveInfinity; continue; }
                        float t1 = (lo - o) / d, t2 = (hi - o) / d;
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                    if (near <= far) hits.Add(new RaycastHit { collider = box, distance = near });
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
        public Vector3 size = Vector3.one;
    }
    public class Collision { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f, pitch = 1f;

        bool CanPlay(AudioClip c)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return false; }
            return c != null;
        }
        public void Play()
        {
            if (!CanPlay(clip)) return;
            Console.Out.WriteLine("[sound] " + clip.name);
        }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (!CanPlay(c)) return;
            Console.Out.WriteLine("[sound] " + c.name);
        }
        /// <summary>
        /// Empty here, because Play only prints a line; in Unity these halt or pause whatever the
        /// source is playing.
        /// </summary>
        public void Stop() { }
        public void Pause() { }
        void OnEnable() { if (clip != null) Play(); }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        internal double m_Start;
        internal bool m_Playing;
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float length { get { return clip.length; } }
        public float time { get { return m_Playing ? (float)(Time.s_Time - m_Start) * speed : 0f; } set { m_Start = Time.s_Time - value / (speed == 0 ? 1 : speed); } }
        internal bool isPlaying { get { return m_Playing && Math.Abs(time) < length; } }
        internal void Play() { m_Playing = true; m_Start = Time.s_Time; }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        [NonSerialized] readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                if (m_States.TryGetValue(name, out AnimationState s)) return s;
                AnimationClip c = GetClip(name);
                return c == null ? null : m_States[name] = new AnimationState { clip = c };
            }
        }
        public AnimationClip GetClip(string name)
        {
            if (m_States.TryGetValue(name, out AnimationState s)) return s.clip;
            return clip != null && clip.name == name ? clip : null;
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
            public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
            public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value.constant; } }
            public float startSizeMultiplier { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
        }

        internal float m_SimulationSpeed = 1f, m_StartSize = 1f;

        public MainModule main { get { return new MainModule(this); } }

        public void Play() { Console.Out.WriteLine("[effect] " + name); }
        public void Stop() { }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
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
        public Mesh mesh { get; set; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<int, float> m_Values = new Dictionary<int, float>();

        public Material(Shader shader) { }

        /// <summary>
        /// An unset property reads 0 here, and the shader passed to the constructor is ignored;
        /// Unity's material takes its defaults from its shader.
        /// </summary>
        public float GetFloat(int id) { return m_Values.TryGetValue(id, out float v) ? v : 0f; }
        public void SetFloat(int id, float value) { m_Values[id] = value; }
        /// <summary>
        /// Always true here; Unity returns false for a pass the shader does not have.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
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
    }
}
