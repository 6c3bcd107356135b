// Stand-in for the rest of the Unity engine API that the game's scripts call (UnityEngine): math,
// time, input fed by the host, camera rays and colliders, Resources, PlayerPrefs, audio and logging.
// Sound and animation only keep their state: there is no device to play them on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
    }

    public struct Quaternion
    {
        /// <summary>
        /// identity here is the all-zero default, unlike Unity's (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Clamp01(float f) { return Math.Max(0f, Math.Min(1f, f)); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape }

    /// <summary>The host feeds it; what was pressed lasts one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouseDown, mouseUp;

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static void PressKey(KeyCode key) { keys.Add(key); }
        public static void PressMouse(bool down) { if (down) mouseDown = true; else mouseUp = true; }

        internal static void EndFrame()
        {
            keys.Clear();
            mouseDown = mouseUp = false;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    /// <summary>A camera looking straight down: 50 screen pixels to a unit, the 960x640 screen centred on it.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.All().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position + new Vector3((position.x - 480) / 50, 0, (position.y - 320) / 50), new Vector3(0, -1, 0));
        }
    }

    /// <summary>An axis-aligned box: its object's position is the centre and its scale the size.</summary>
    public class BoxCollider : Component { }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            float best = distance;
            foreach (GameObject g in Engine.All().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0 && g.GetComponent<BoxCollider>() != null))
            {
                Vector3 c = g.transform.position, s = g.transform.localScale;
                float near = 0, far = best;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { c.x - s.x / 2, c.y - s.y / 2, c.z - s.z / 2 }, hi = { c.x + s.x / 2, c.y + s.y / 2, c.z + s.z / 2 };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (d[i] == 0)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) far = -1;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far) continue;
                best = near;
                hit.point = ray.origin + ray.direction * near;
            }
            return best < distance;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Serves the files under the Resources folder beside the program: X.txt as a TextAsset, X.prefab as a view.</summary>
    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(root, path);
            if (type != typeof(GameObject) && File.Exists(file + ".txt")) return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
            if (File.Exists(file + ".prefab")) return new GameObject(Path.GetFileName(path), path);
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>Settable here, so that a run can take the Android path.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    /// <summary>Kept in memory and written to its file on Save; setting the file reads it.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        static string path;

        public static string file
        {
            get { return path; }
            set
            {
                path = value;
                prefs.Clear();
                if (File.Exists(value))
                    foreach (string line in File.ReadAllLines(value))
                        prefs[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
            }
        }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { string v; return prefs.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// A value stored with SetString is parsed here and throws if it is not a number; Unity
        /// keeps the types apart and returns the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(prefs[key]) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return HasKey(key) ? float.Parse(prefs[key], CultureInfo.InvariantCulture) : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void SetInt(string key, int value) { prefs[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { prefs[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static void Save()
        {
            if (path != null) File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;
        /// <summary>
        /// isPlaying is never cleared in this stub; in Unity it turns false when the clip ends or
        /// is stopped.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animation : Behaviour
    {
        public void Play(string animation) { }
    }
}
