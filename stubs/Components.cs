// Stand-in for the Unity engine's animation, particle, audio, renderer, saved-settings and debug
// drawing types: they keep the values that scripts set and draw or sound nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        /// <summary>
        /// string.GetHashCode is randomised per process on .NET Core, so ids differ from run to
        /// run, unlike Unity's StringToHash, which gives the same id every time.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();

        public void SetBool(int id, bool value) => parameters[id] = value;
        public bool GetBool(int id) => parameters.TryGetValue(id, out var value) && (bool)value;
        public void SetFloat(int id, float value) => parameters[id] = value;
        public void SetTrigger(int id) => parameters[id] = true;
    }

    public class ParticleSystem : Component
    {
        private bool emitting;
        private Color color;

        public EmissionModule emission => new EmissionModule { system = this };
        public MainModule main => new MainModule { system = this };
        public int playCount { get; private set; }

        public void Play() => playCount++;

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.color; set => system.color = value; }
        }
    }

    /// <summary>
    /// A blank clip; the host sets its length.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false once a non-looping
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class Material : Object
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    /// <summary>
    /// Saved settings, kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public static bool HasKey(string key) => floats.ContainsKey(key);
        public static float GetFloat(string key) => floats.GetValueOrDefault(key);
        public static void SetFloat(string key, float value) => floats[key] = value;
        public static void DeleteKey(string key) => floats.Remove(key);
    }

    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>
    /// Placeholder so that the scripts' using of this namespace compiles.
    /// </summary>
    public class FormerlySerializedAsAttribute : System.Attribute
    {
    }
}
