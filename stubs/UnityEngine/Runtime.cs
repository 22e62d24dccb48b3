// Stand-in for the engine's services: Debug, PlayerPrefs, Application, Input, Physics, Camera,
// audio and SceneManager. Nothing is drawn or heard; each does the bookkeeping the scripts read.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_File;

        public static int GetInt(string key, int defaultValue = 0) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { s_Values[key] = value; }
        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static void DeleteAll() { s_Values.Clear(); }

        /// <summary>Reads the saved values from a file (one "i|s key value" a line) that Save writes back.</summary>
        public static void Load(string file)
        {
            s_File = file;
            if (!File.Exists(file)) return;
            foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                s_Values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : (object)p[2];
        }
        public static void Save()
        {
            // Until Load has named a file, Save writes nothing, whereas Unity's PlayerPrefs.Save
            // always writes to disk.
            if (s_File != null)
                File.WriteAllLines(s_File, s_Values.Select(kv => (kv.Value is int ? "i" : "s") + "\t" + kv.Key + "\t" + kv.Value));
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        // The device the game is built for.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// This only logs the URL, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>Touches and keys of the current frame, set by the player for one frame at a time.</summary>
    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static Touch[] touches { get { return s_Touches; } }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
        /// <summary>
        /// These are fixed values: the mouse is always at zero and its buttons are never pressed,
        /// unlike Unity, which reads the device.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        public static void SetTouches(params Touch[] touches) { s_Touches = touches; }
        public static void PressKey(KeyCode key) { s_Keys.Add(key); }
        internal static void Clear() { s_Touches = new Touch[0]; s_Keys.Clear(); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        // Distance along the ray to the sphere; a ray that starts inside does not hit it.
        internal bool Intersect(Ray ray, out float distance)
        {
            distance = 0;
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            Vector3 oc = ray.origin - transform.TransformPoint(center);
            float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - r * r, disc = b * b - c;
            if (c <= 0 || disc < 0) return false;
            distance = -b - Mathf.Sqrt(disc);
            return distance >= 0;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity); }

        /// <summary>The nearest enabled collider on an active object within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit { distance = Mathf.Infinity };
            var ray = new Ray(origin, direction);
            // Only sphere colliders are tested and no layers are filtered, unlike Unity, which
            // hits every collider type.
            foreach (SphereCollider c in Object.FindObjectsOfType<SphereCollider>())
                if (c.enabled && c.Intersect(ray, out float d) && d <= maxDistance && d < hit.distance)
                    hit = new RaycastHit { collider = c, distance = d };
            return hit.collider != null;
        }
    }

    /// <summary>Looks straight down: screen point (x, y) is world (x, z).</summary>
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;

        /// <summary>
        /// Any enabled camera is taken and its tag is ignored, unlike Unity, which looks for the
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(new Vector3(pos.x, transform.position.y, pos.y), Vector3.down); }
        public Vector3 ScreenToWorldPoint(Vector3 pos) { return new Vector3(pos.x, transform.position.y - pos.z, pos.y); }
        public Vector3 WorldToScreenPoint(Vector3 pos) { return new Vector3(pos.x, pos.z, transform.position.y - pos.y); }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }
        /// <summary>
        /// This only sets the flag, so isPlaying stays true until Stop, whereas Unity's turns false
        /// when the clip ends.
        /// </summary>
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in the engine.</summary>
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
    }
}
