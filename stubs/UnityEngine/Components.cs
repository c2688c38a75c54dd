// Stand-in for the game engine's built-in components and assets (Camera, renderers, 2D colliders,
// Rigidbody2D, BoxCollider, ParticleSystem, Animation, Material, Texture, Sprite, Canvas): only the
// members the game's scripts call. Nothing is drawn; colliders overlap for real, animations run on time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's camera, renderer, collider and animation types with plain fields and
    /// dictionaries. The camera maps points with a fixed orthographic formula, 2D colliders test
    /// overlap geometrically for the host's trigger pass, and animation states measure play time
    /// against the host's clock.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                return Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float pixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

        /// <summary>
        /// Maps points as an orthographic camera whatever the orthographic field says, and ignores
        /// the camera's rotation. The engine's camera applies its full projection.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * pixelsPerUnit + Screen.width / 2f, (p.y - c.y) * pixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3((s.x - Screen.width / 2f) / pixelsPerUnit + c.x, (s.y - Screen.height / 2f) / pixelsPerUnit + c.y, s.z + c.z);
        }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    /// <summary>
    /// WarmupAllShaders does nothing here, where the engine would load and prepare shaders.
    /// </summary>
    public class Shader : Object { public static void WarmupAllShaders() { } }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTexture(string property, Texture texture) { textures[property] = texture; }
        public Texture GetTexture(string property) { textures.TryGetValue(property, out Texture t); return t; }
        public void SetColor(string property, Color color) { colors[property] = color; }
        public Color GetColor(string property) { return colors[property]; }
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
        public Vector2 GetTextureOffset(string property) { offsets.TryGetValue(property, out Vector2 v); return v; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component { }

    public class Canvas : Behaviour { public int sortingOrder; }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }

    public class Rigidbody2D : Component { }


    public class Collider2D : Component
    {
        public bool enabled = true;
        internal Vector3 center { get { return transform.position; } }

        /// <summary>Half extents of the box, or the radius twice, in world units.</summary>
        internal virtual Vector2 extents { get { return Vector2.zero; } }

        internal bool Overlaps(Collider2D other)
        {
            if (this is CircleCollider2D && other is CircleCollider2D)
                return Vector3.Distance(center, other.center) <= extents.x + other.extents.x;
            if (other is CircleCollider2D) return other.Overlaps(this);
            if (this is CircleCollider2D)
            {
                Vector3 local = Quaternion.Euler(0, 0, -other.transform.eulerAngles.z) * (center - other.center);
                Vector2 e = other.extents;
                Vector3 nearest = new Vector3(Mathf.Clamp(local.x, -e.x, e.x), Mathf.Clamp(local.y, -e.y, e.y), local.z);
                return new Vector2(local.x - nearest.x, local.y - nearest.y).magnitude <= extents.x;
            }
            Vector3[] a = Corners(), b = other.Corners();
            foreach (Vector3 axis in Axes().Concat(other.Axes()))
            {
                float aMin = a.Min(p => Vector3.Dot(p, axis)), aMax = a.Max(p => Vector3.Dot(p, axis));
                float bMin = b.Min(p => Vector3.Dot(p, axis)), bMax = b.Max(p => Vector3.Dot(p, axis));
                if (aMax < bMin || bMax < aMin) return false;
            }
            return true;
        }

        Vector3[] Axes()
        {
            Quaternion r = Quaternion.Euler(0, 0, transform.eulerAngles.z);
            return new[] { r * Vector3.right, r * Vector3.up };
        }

        Vector3[] Corners()
        {
            Quaternion r = Quaternion.Euler(0, 0, transform.eulerAngles.z);
            Vector2 e = extents;
            return new[] { new Vector3(-e.x, -e.y), new Vector3(e.x, -e.y), new Vector3(e.x, e.y), new Vector3(-e.x, e.y) }
                .Select(p => center + r * p).ToArray();
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 extents
        {
            get { float r = radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y)); return new Vector2(r, r); }
        }
    }

    /// <summary>
    /// The box here is always a unit square scaled by the object's lossyScale and centred on its
    /// position. It has no size or offset setting, unlike the engine's BoxCollider2D.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        internal override Vector2 extents
        {
            get { return new Vector2(Mathf.Abs(transform.lossyScale.x) / 2, Mathf.Abs(transform.lossyScale.y) / 2); }
        }
    }

    public class AnimationClip : Object { public float length; }

    public class AnimationState
    {
        public string name;
        public float length;
        public float speed = 1;
        float timeAt;
        double playStart = double.NaN;

        float Current { get { return timeAt + speed * (float)(Engine.now - playStart); } }

        internal bool playing
        {
            get
            {
                if (double.IsNaN(playStart)) return false;
                float t = Current;
                if (t >= -1e-4f && t <= length + 1e-4f) return true;
                Stop();
                return false;
            }
        }

        public float time
        {
            get { return playing ? Current : timeAt; }
            set { timeAt = value; if (!double.IsNaN(playStart)) playStart = Engine.now; }
        }

        internal void Play() { playStart = Engine.now; }
        internal void Stop() { playStart = double.NaN; timeAt = 0; }
    }

    /// <summary>Named states with a length (the scene adds them); a state plays for its length, backwards at a negative speed.</summary>
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { name = newName, length = clip.length };
        }

        public AnimationState this[string name] { get { return states[name]; } }

        public bool Play()
        {
            AnimationState first = states.Values.FirstOrDefault();
            return first != null && Play(first.name);
        }

        /// <summary>
        /// A name that was never added throws KeyNotFoundException here, where the engine's
        /// Animation.Play returns false.
        /// </summary>
        public bool Play(string name)
        {
            foreach (AnimationState s in states.Values) if (s.name != name) s.Stop();
            states[name].Play();
            return true;
        }

        public void Stop() { foreach (AnimationState s in states.Values) s.Stop(); }

        public bool isPlaying { get { return states.Values.Any(s => s.playing); } }

        internal override void OnCopied()
        {
            states = states.Values.ToDictionary(s => s.name, s => new AnimationState { name = s.name, length = s.length });
        }
    }
}
