// Stand-in for the engine's (Unity's) services and data components; not the real UnityEngine.
// Nothing is drawn or heard: renderers, cameras, animators and audio keep their values only.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIns;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time => (float)Host.time;
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
        /// <summary>
        /// The result never reaches max, because NextDouble stays below one. Unity's float Range
        /// can return max as well as min.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
        public static Quaternion rotation
        {
            get
            {
                double u = rng.NextDouble(), v = rng.NextDouble() * 2 * Math.PI, w = rng.NextDouble() * 2 * Math.PI;
                double a = Math.Sqrt(1 - u), b = Math.Sqrt(u);
                return new Quaternion((float)(a * Math.Sin(v)), (float)(a * Math.Cos(v)), (float)(b * Math.Sin(w)), (float)(b * Math.Cos(w)));
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.log.Add(message?.ToString());
        public static void LogWarning(object message) => Host.log.Add("Warning: " + message);
        public static void LogError(object message) => Host.log.Add("Error: " + message);
        /// <summary>
        /// Nothing is drawn in this stub. Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        // Recorded for the host: nothing quits or loads here.
        public static bool quitCalled;
        public static int loadedLevel = -1;
        public static void Quit() => quitCalled = true;
        public static void LoadLevel(int index) => loadedLevel = index;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values last only for the run in this dictionary. Unity keeps player prefs on disk
        /// between sessions.
        /// </summary>
        internal static Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Input
    {
        internal static HashSet<string> keys = new HashSet<string>(), buttons = new HashSet<string>(), previous = new HashSet<string>(),
            downs = new HashSet<string>(), pressed = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKey(string name) => keys.Contains(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static bool GetButton(string name) => buttons.Contains(name);
        public static bool GetButtonDown(string name) => downs.Contains(name);

        internal static void BeginFrame()
        {
            buttons.UnionWith(pressed);
            downs = new HashSet<string>(buttons.Except(previous));
        }
        internal static void EndFrame() { buttons.ExceptWith(pressed); pressed.Clear(); previous = new HashSet<string>(buttons); }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string name) => Host.layers.TryGetValue(name, out var l) ? l : -1;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
        /// <summary>
        /// Only the _Color property is stored, and any other property name is ignored. Unity keeps
        /// every named colour property.
        /// </summary>
        public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = { new Material() };
        bool instanced;
        Material[] Own()
        {
            if (!instanced) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); instanced = true; }
            return sharedMaterials;
        }
        public Material material { get => Own()[0]; set { sharedMaterials = new[] { value }; instanced = true; } }
        public Material[] materials { get => Own(); set { sharedMaterials = value.ToArray(); instanced = true; } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main => Host.scene.Where(g => g && g.activeInHierarchy && g.tag == "MainCamera")
            .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend;
        public bool loop, isPlaying;
        /// <summary>
        /// isPlaying stays true once set, since nothing is played. In Unity it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        /// <summary>
        /// This stub overwrites clip. Unity's PlayOneShot leaves clip as it was.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { clip = oneShot; isPlaying = true; }
    }

    public class AudioListener : Behaviour { }
    public class OcclusionPortal : Component { public bool open; }
    public class HingeJoint : Component { }
}
