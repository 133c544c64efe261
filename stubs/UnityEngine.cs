// Stand-in for the Unity engine's core: objects, components, the frame loop (Awake, Start,
// Update, coroutines, Invokes, LateUpdate) and scene loading. Unity itself is not rebuilt; the
// host in example/ lays out the scenes and runs the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host-facing side: what Unity's player loop would do.</summary>
    public static class Engine
    {
        public static readonly List<string> log = new();
        public static string[] buildOrder = { };
        public static Action<string> sceneLoader;
        public static string scene = "", pending;
        public static bool quit;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(float at, Action act, object key)> timers = new();
        static readonly List<Routine> routines = new();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public float at;
            public int frame;
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Step(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Wake();
            // Only Update and LateUpdate are sent each frame. FixedUpdate, which Unity calls on
            // its fixed step, never runs here.
            Each("Update");
            foreach (var r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (routines.Contains(r) && r.frame < Time.frameCount && r.at <= Time.time) Advance(r);
            }
            foreach (var t in timers.Where(t => t.at <= Time.time).ToList())
            {
                timers.Remove(t);
                t.act();
            }
            Each("LateUpdate");
            if (pending == null) return;
            scene = pending;
            pending = null;
            foreach (var g in objects.ToArray()) if (!Root(g).keep) Object.Destroy(g);
            Debug.Log("LoadScene " + scene);
            sceneLoader(scene);
            Wake();
        }

        /// <summary>Drops every object, timer and log line, and the engine's settings, for a new start.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) Object.Destroy(g);
            timers.Clear();
            routines.Clear();
            log.Clear();
            scene = "";
            pending = null;
            quit = false;
            Time.timeScale = 1;
            Application.targetFrameRate = -1;
            Screen.orientation = ScreenOrientation.Portrait;
            AudioListener.volume = 1;
            PlayerPrefs.DeleteAll();
        }

        static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        static List<MonoBehaviour> Behaviours() =>
            objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().ToList();

        static bool Live(MonoBehaviour b) => b && b.gameObject.activeInHierarchy;

        static void Wake()
        {
            for (bool more = true; more;)
            {
                more = false;
                foreach (var b in Behaviours().Where(b => !b.awoken && Live(b)))
                {
                    b.awoken = more = true;
                    Send(b, "Awake");
                }
                foreach (var b in Behaviours().Where(b => b.awoken && !b.started && b.enabled && Live(b)))
                {
                    b.started = more = true;
                    Send(b, "Start");
                }
            }
        }

        static void Each(string method)
        {
            foreach (var b in Behaviours().Where(b => b.started && b.enabled && Live(b))) Send(b, method);
        }

        internal static void Send(object target, string method, params object[] args)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it };
            routines.Add(r);
            Advance(r);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => ReferenceEquals(r.owner, owner));

        static void Advance(Routine r)
        {
            if (!r.it.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            // Any yielded value other than WaitForSeconds, null or not, resumes in the next frame.
            // Unity handles others, such as WaitForEndOfFrame or a nested routine, by their own
            // rules.
            r.at = Time.time + (r.it.Current is WaitForSeconds w ? w.seconds : 0);
            r.frame = Time.frameCount;
        }
    }

    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
            {
                Engine.timers.Add((Time.time + t, () => Destroy(obj), null));
                return;
            }
            if (!obj) return;
            // Destruction is immediate here, so the object tests as null at once and no OnDestroy
            // or OnDisable is sent. Unity delays destruction to the end of the frame and calls
            // OnDestroy.
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                Engine.objects.Remove(g);
                foreach (var c in g.components) c.destroyed = true;
                foreach (var child in g.transform.children.ToArray()) Destroy(child.gameObject);
                g.transform.parent = null;
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in original.components.Where(c => c is not Transform))
            {
                // This is a shallow copy of the object's own components: children are not copied
                // and Awake waits for the next wake pass. Unity clones the whole hierarchy and
                // runs Awake inside Instantiate.
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is MonoBehaviour m) m.awoken = m.started = false;
                copy.components.Add(k);
            }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();

        /// <summary>
        /// Only a GameObject is accepted, and a component throws here. Unity accepts a component
        /// and keeps its object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool keep;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake inside AddComponent on an active object; here Awake waits for the
            // next wake pass.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        /// <summary>Calls the named method, private ones too, on each script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A method no script has is skipped silently, whereas Unity logs an error by default.
            foreach (var b in GetComponents<MonoBehaviour>()) Engine.Send(b, methodName, value);
        }

        /// <summary>
        /// This matches the whole name only, whereas Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        Transform parentTransform;
        /// <summary>
        /// Position is a world position held apart from the parent's, so moving a parent leaves its
        /// children where they were, unlike Unity.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);

        public void SetAsFirstSibling()
        {
            parentTransform?.children.Remove(this);
            parentTransform?.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            parentTransform?.children.Remove(this);
            parentTransform?.children.Add(this);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = System.Numerics.Quaternion.CreateFromAxisAngle(new(axis.x, axis.y, axis.z), angle * MathF.PI / 180);
            var d = System.Numerics.Vector3.Transform(new(position.x - point.x, position.y - point.y, position.z - point.z), turn);
            position = new Vector3(point.x + d.X, point.y + d.Y, point.z + d.Z);
            rotation = new Quaternion { q = turn * rotation.q };
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);

        public void Invoke(string methodName, float time) =>
            Engine.timers.Add((Time.time + time, () => { if (this) Engine.Send(this, methodName); }, (this, methodName)));

        public bool IsInvoking(string methodName) => Engine.timers.Any(t => Equals(t.key, (this, methodName)));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.log.Add(message.ToString());
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
        public static void LoadScene(int sceneBuildIndex) => LoadScene(Engine.buildOrder[sceneBuildIndex]);

        public static Scene GetActiveScene() =>
            new Scene { name = Engine.scene, buildIndex = Array.IndexOf(Engine.buildOrder, Engine.scene) };
    }
}
