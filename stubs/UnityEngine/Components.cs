// Stand-in for Unity's built-in components and services (UnityEngine): physics against box colliders,
// the character controller, animator, audio source, time, input cursor, player prefs and gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public BoxCollider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// Tests BoxColliders only and takes no layer mask; like Unity, it ignores a box that
        /// contains the ray's origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (BoxCollider box in Engine.All<BoxCollider>())
            {
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i], min = box.min[i], max = box.max[i];
                    inside &= o > min && o < max;
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < min || o > max)
                            far = -1;
                        continue;
                    }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far)
                {
                    hitInfo.collider = box;
                    maxDistance = near;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class CharacterController : Component
    {
        public float height = 2;
        public Vector3 center;
        public bool isGrounded { get; private set; }

        /// <summary>
        /// Only lifts the position onto a box top beneath it, ignoring walls and slopes and
        /// returning nothing, unlike Unity's Move, which slides along colliders and returns
        /// CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = false;
            foreach (BoxCollider box in Engine.All<BoxCollider>())
            {
                Vector3 min = box.min, max = box.max;
                float bottom = p.y + center.y - height / 2;
                bool under = p.x >= min.x && p.x <= max.x && p.z >= min.z && p.z <= max.z && max.y <= transform.position.y + center.y;
                if (under && bottom < max.y)
                {
                    p.y += max.y - bottom;
                    isGrounded = true;
                }
            }
            transform.position = p;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Camera : Component
    {
    }

    public class Canvas : Component
    {
    }

    public struct LayerMask
    {
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out bool value) && value;
        /// <summary>
        /// The trigger stays true until SetBool clears it, unlike Unity, which resets a trigger
        /// when a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => values[name] = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Prints the clip name instead of playing it, and isPlaying stays true; in Unity it turns
        /// false when a non-looping clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("♪ " + clip.name);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s, unlike Unity's per-frame measured value.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => Engine.frame * 0.02f;
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public static bool HasKey(string key) => floats.ContainsKey(key);
        public static void SetFloat(string key, float value) => floats[key] = value;
        public static float GetFloat(string key) => floats.TryGetValue(key, out float value) ? value : 0;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void OpenURL(string url) => Console.WriteLine("open " + url);
        public static void Quit() => quitting?.Invoke();
    }

    public static class Gizmos
    {
        public static Color color;
        public static readonly List<(Color color, Vector3 from, Vector3 to)> lines = new List<(Color, Vector3, Vector3)>();
        public static readonly List<(Color color, Vector3 center, float radius)> spheres = new List<(Color, Vector3, float)>();

        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((color, from, to));
        public static void DrawSphere(Vector3 center, float radius) => spheres.Add((color, center, radius));
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteAlways : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
