// Stand-in for Unity's 3D parts used in level play: Camera projection, renderers and materials (no drawing),
// colliders and raycasts against their bounds, legacy Animation clips that run for their length,
// NavMeshAgent moving in a straight line, and audio sources without sound output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 1f;
        public int cullingMask = -1;
        public float depth;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.Objects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        private float aspect { get { return (float)Screen.width / Screen.height; } }
        private float tanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        private Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = ToLocal(position);
            if (orthographic) return new Vector3(l.x / (orthographicSize * aspect) * 0.5f + 0.5f, l.y / orthographicSize * 0.5f + 0.5f, l.z);
            float z = l.z == 0 ? 1e-5f : l.z;
            return new Vector3(l.x / (z * tanHalf * aspect) * 0.5f + 0.5f, l.y / (z * tanHalf) * 0.5f + 0.5f, l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float x = v.x * 2 - 1, y = v.y * 2 - 1;
            Vector3 local = orthographic
                ? new Vector3(x * orthographicSize * aspect, y * orthographicSize, v.z)
                : new Vector3(x * tanHalf * aspect * v.z, y * tanHalf * v.z, v.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            float x = s.x / Screen.width * 2 - 1, y = s.y / Screen.height * 2 - 1;
            if (orthographic)
            {
                Vector3 origin = transform.position + transform.rotation * new Vector3(x * orthographicSize * aspect, y * orthographicSize, 0);
                return new Ray(origin, transform.forward);
            }
            // The ray starts at the camera's position; Unity starts it on the near clip plane.
            return new Ray(transform.position, transform.rotation * new Vector3(x * tanHalf * aspect, y * tanHalf, 1));
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Gives a new shader for any name; Unity returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public int renderQueue;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            color = source.color;
            renderQueue = source.renderQueue;
            name = source.name;
        }
    }

    /// <summary>Holds the material a model would be drawn with; nothing is drawn.</summary>
    public class Renderer : Component
    {
        [SerializeField] private Material shared = new Material(Shader.Find("Diffuse"));
        public bool enabled = true;

        /// <summary>
        /// Returns the stored material itself; Unity's material getter makes a copy for this
        /// renderer on first use, so here changing it also changes every renderer that shares it,
        /// such as a clone made by Instantiate.
        /// </summary>
        public Material material { get { return shared; } set { shared = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public float characterSize = 1f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;

        protected virtual Vector3 LocalSize { get { return Vector3.one; } }

        /// <summary>The world-space box around the collider, its rotation and scale taken in.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 half = LocalSize * 0.5f, lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                    Vector3 w = transform.TransformPoint(corner);
                    lo = Vector3.Min(lo, w);
                    hi = Vector3.Max(hi, w);
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        protected override Vector3 LocalSize { get { return size; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// A capsule is taken as its box, always upright along the local y axis; Unity's
        /// CapsuleCollider is rounded and has a direction setting.
        /// </summary>
        protected override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    /// <summary>Rays against the bounds of the enabled colliders of active objects.</summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in PlayerLoop.Objects())
            {
                if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    // Hits are found against the world box from bounds, not the collider's true
                    // shape as in Unity.
                    if (!c.enabled || !c.bounds.IntersectRay(ray, out float d) || d > distance) continue;
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
                }
            }
            // Sorted nearest first; Unity's RaycastAll gives no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }

        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(new Ray(origin, direction)); }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
            hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(new Ray(origin, direction), out hit); }
    }

    public enum WrapMode { Once, Loop }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode = WrapMode.Once;
    }

    /// <summary>
    /// Legacy animation without curves: a clip plays for its length, then stops (a Loop clip plays on).
    /// The models carry no art, so any clip name the model lacks plays for the default length.
    /// </summary>
    public class Animation : Behaviour
    {
        public const float DefaultLength = 1f;
        public bool playAutomatically = true;
        /// <summary>Clips given in a prefab as "name:seconds[:loop]|...".</summary>
        public string clips = "";
        private readonly Dictionary<string, AnimationClip> byName = new Dictionary<string, AnimationClip>();
        private AnimationClip current;
        private float startedAt;

        public AnimationClip GetClip(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (byName.Count == 0) ReadClips();
            // An unknown name gets a new clip of the default length, so Play succeeds; Unity's
            // Play returns false when the clip is missing.
            if (!byName.TryGetValue(name, out AnimationClip clip))
            {
                clip = new AnimationClip { name = name, length = DefaultLength };
                byName[name] = clip;
            }
            return clip;
        }

        private void ReadClips()
        {
            foreach (string entry in clips.Split('|'))
            {
                string[] p = entry.Split(':');
                if (p[0].Length == 0) continue;
                byName[p[0]] = new AnimationClip
                {
                    name = p[0],
                    length = p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : DefaultLength,
                    wrapMode = p.Length > 2 && p[2] == "loop" ? WrapMode.Loop : WrapMode.Once
                };
            }
        }

        public bool Play(string name)
        {
            AnimationClip clip = GetClip(name);
            if (clip == null) return false;
            current = clip;
            startedAt = Time.time;
            return true;
        }

        /// <summary>
        /// Switches at once with no blend; Unity fades between clips over a time.
        /// </summary>
        public void CrossFade(string name) { Play(name); }

        public void Stop() { current = null; }

        public bool isPlaying
        {
            get { return current != null && (current.wrapMode == WrapMode.Loop || Time.time - startedAt < current.length); }
        }

        public bool IsPlaying(string name) { return isPlaying && current.name == name; }
    }

    /// <summary>Walks straight to the destination across the ground plane at its speed, turning toward its way.</summary>
    public class NavMeshAgent : Behaviour, IEngineUpdate
    {
        public float speed;
        public float angularSpeed;
        public float radius;
        public float stoppingDistance;
        private Vector3 target;
        private bool hasPath, stopped;

        public bool pathPending { get { return false; } }

        public bool SetDestination(Vector3 position)
        {
            target = position;
            hasPath = true;
            stopped = false;
            return true;
        }

        /// <summary>The distance left on the ground plane; valid at once after SetDestination.</summary>
        public float remainingDistance
        {
            get
            {
                if (!hasPath) return 0f;
                Vector3 d = target - transform.position;
                d.y = 0;
                return d.magnitude;
            }
        }

        public void Stop() { stopped = true; }

        void IEngineUpdate.EngineUpdate()
        {
            if (!hasPath || stopped) return;
            float left = remainingDistance;
            if (left <= stoppingDistance || left < 1e-4f) return;
            Vector3 dir = target - transform.position;
            dir.y = 0;
            dir = dir.normalized;
            // stops just inside the stopping distance, so that the arrival test holds
            float step = Math.Min(speed * Time.deltaTime, left - Math.Max(0f, stoppingDistance - 0.01f));
            transform.position += dir * step;
            Quaternion look = Quaternion.LookRotation(dir);
            float angle = Quaternion.Angle(transform.rotation, look);
            float turn = angularSpeed * Time.deltaTime;
            transform.rotation = angle <= turn ? look : Quaternion.Slerp(transform.rotation, look, turn / angle);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Clips loaded through Resources always keep this one second, whatever the file holds;
        /// Unity reports the real length.
        /// </summary>
        public float length = 1f;
    }

    /// <summary>Keeps what is playing; there is no sound output.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        private float startedAt = -1f;

        public void Play() { startedAt = clip == null ? -1f : Time.time; }

        public void Stop() { startedAt = -1f; }

        public bool isPlaying { get { return clip != null && startedAt >= 0 && (loop || Time.time - startedAt < clip.length); } }
    }
}
