// Stand-in for the Unity engine's value types, time, logging, PlayerPrefs, network state, camera,
// animation, audio (a device: it records what plays) and scene loading. Not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
    }

    public struct Quaternion
    {
        public float w;
        public static Quaternion identity => new Quaternion { w = 1f };
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Abs(float value) => Math.Abs(value);
        public static int FloorToInt(float value) => (int)Math.Floor(value);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability =>
            NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    }

    /// <summary>Kept in a file (one "key value" line each), so it survives a restart.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, int> values;
        internal static string loadedFrom;

        private static Dictionary<string, int> Values()
        {
            if (loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                values = File.Exists(FilePath)
                    ? File.ReadAllLines(FilePath).Select(l => l.Split(' ')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out int value) ? value : defaultValue;

        /// <summary>
        /// Each SetInt rewrites the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => p.Key + " " + p.Value));
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Sprite : Object { }
    public class AnimationClip : Object { }
    public class Animator : Behaviour { }

    public class AnimationState
    {
        public float speed = 1f, normalizedTime;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public string playing;
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string clipName] =>
            states.TryGetValue(clipName, out var state) ? state : states[clipName] = new AnimationState();

        /// <summary>
        /// Only the name is recorded and no state's normalizedTime advances in this stub, whereas
        /// Unity then runs the clip.
        /// </summary>
        public bool Play(string clipName)
        {
            playing = clipName;
            return true;
        }
    }

    public class AudioClip : Object { }

    /// <summary>No sound device here: Played records each clip started, in order.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<string> Played = new List<string>();
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop; in Unity it turns
        /// false when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip oneShot) => Played.Add(oneShot.name);
        public void Stop() => isPlaying = false;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class AsyncOperation
    {
        private readonly string scene;
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        internal AsyncOperation(string scene) => this.scene = scene;

        /// <summary>Loads over a few frames: progress goes to 0.9, then the scene is built and it is done.</summary>
        internal void Step()
        {
            if (progress < 0.9f)
            {
                progress = Math.Min(0.9f, progress + 0.3f);
                return;
            }
            Engine.pendingLoad = null;
            Engine.LoadScene(scene);
            progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.pendingLoad = new AsyncOperation(sceneName);
    }
}
