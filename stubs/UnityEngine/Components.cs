// Stand-in for UnityEngine's Debug, Gizmos, Camera, Application, Animator, particles, trails and audio sources; art and sounds are blank named placeholders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
        /// <summary>Draws only in the editor's scene view, which the stand-in has not.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Stands in for the editor's scene view: one printed line a shape.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"Gizmo sphere {center} radius {radius:0.##} {color}");
        public static void DrawRay(Vector3 from, Vector3 direction) => Console.WriteLine($"Gizmo ray {from} direction {direction} {color}");
        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"Gizmo line {from} to {to} {color}");
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>A perspective camera looking along its transform's forward at a fixed screen.</summary>
    public class Camera : Behaviour
    {
        public const int pixelWidth = 1920, pixelHeight = 1080;
        public float fieldOfView = 60f;

        public static Camera main =>
            PlayerLoop.ActiveObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var local = new Vector3((pos.x / pixelWidth * 2f - 1f) * tan * pixelWidth / pixelHeight, (pos.y / pixelHeight * 2f - 1f) * tan, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    /// <summary>Prints one line for what it would play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        bool playing;
        public bool isPlaying => playing;

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        public void Play()
        {
            playing = true;
            Console.WriteLine($"Audio: {name} plays {clip?.name}");
        }

        public void Stop()
        {
            playing = false;
            Console.WriteLine($"Audio: {name} stops {clip?.name}");
        }

        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"Audio: {name} plays one-shot {clip?.name}");
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
    }

    /// <summary>Keeps parameters; setting a trigger, or a bool to true, plays the clip the scene gave that parameter.</summary>
    public class Animator : Behaviour
    {
        [SerializeField] Dictionary<string, List<(float time, Action<Animator> key)>> clips = new();
        readonly Dictionary<string, bool> parameters = new();
        List<(float time, Action<Animator> key)> playing;
        float clipTime;
        int next;

        /// <summary>For the start: a timed key of the clip that this parameter plays.</summary>
        public void AddKey(string parameter, float time, Action<Animator> key)
        {
            if (!clips.TryGetValue(parameter, out var keys)) clips[parameter] = keys = new();
            keys.Add((time, key));
            keys.Sort((a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>For the start: an animation event, the method name sent to this Animator's GameObject.</summary>
        public void AddEvent(string parameter, float time, string method) => AddKey(parameter, time, a => a.gameObject.SendMessage(method));

        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v;

        public void SetTrigger(string name) => Play(name);

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            parameters[name] = value;
            if (value && !was) Play(name);
        }

        void Play(string parameter)
        {
            if (!clips.TryGetValue(parameter, out playing)) return;
            clipTime = 0f;
            next = 0;
        }

        void Update()
        {
            if (playing == null) return;
            clipTime += Time.deltaTime;
            while (playing != null && next < playing.Count && playing[next].time <= clipTime) playing[next++].key(this);
            if (playing != null && next >= playing.Count) playing = null;
        }
    }
}
