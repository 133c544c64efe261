// Stand-in for the rest of Unity the scripts use: time, saved preferences, math, input, audio,
// camera, animation, navigation, UI, events and the inspector's attributes. Devices (speaker,
// screen, store page) are not driven: what they would do is recorded in Engine.log and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
        public static int frameCount;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Random
    {
        static readonly System.Random random = new();

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// NextDouble never reaches 1, so max itself never comes back, whereas Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new(0, 1, 0);

        public static float Distance(Vector3 a, Vector3 b) =>
            MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        internal System.Numerics.Quaternion q;
        public static Quaternion identity => new() { q = System.Numerics.Quaternion.Identity };
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        /// <summary>
        /// This only sets Engine.quit, which ends the host's loop once the current command is done.
        /// Unity closes the player instead.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Quit");
            Engine.quit = true;
        }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public enum ScreenOrientation { Portrait = 1, Landscape = 3 }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> released = new();

        /// <summary>True in the frame after the host releases the key.</summary>
        public static bool GetKeyUp(KeyCode key) => released.TryGetValue(key, out var frame) && frame == Time.frameCount;
        public static void ReleaseKey(KeyCode key) => released[key] = Time.frameCount + 1;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("PlayOneShot " + clip.name);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.gameObject.tag == "MainCamera");
    }

    public class Collider : Component { }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.GetValueOrDefault(name);
        public void SetTrigger(string name) => parameters[name] = 1;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TextAreaAttribute : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class ScriptableObject : Object { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new();
    }
}

namespace UnityEngine.AI
{
    /// <summary>Keeps its speed and destination; nothing walks.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed;
        public Vector3 destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Only so that the scripts' using resolves; nothing calls it.</summary>
    public class UnityWebRequest { }
}
