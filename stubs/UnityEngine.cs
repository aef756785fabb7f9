// Stand-in for the Unity engine's objects, components, transforms and player loop: no renderer,
// no audio output, no collision response. The host builds scenes and calls Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum HideFlags { None, HideAndDontSave = 61 }

    /// <summary>
    /// Base of everything in a scene; a destroyed one is false and equals null.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        internal bool started;
        internal GameObject owner;
        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        internal virtual bool Alive => !destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && o.Alive;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destroying a GameObject only marks that object; its child objects stay in the scene as
        /// roots and keep getting messages, while Unity destroys the children too.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// A scene object: a transform and the components added to it.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public int layer;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours, which this stub never calls.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Awake runs at once even when the object is inactive and OnEnable is never called; Unity
        /// waits to call Awake on an inactive object until it is activated, then calls OnEnable
        /// after it.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject
        {
            get => owner;
            internal set => owner = value;
        }

        public Transform transform => gameObject.transform;

        internal override bool Alive => !destroyed && gameObject.Alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>
    /// Position and rotation relative to a parent; children follow the parent's position and rotation.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position here ignores the parents' localScale, unlike Unity, where a parent's
            // scale also stretches the child's local offset.
            get => parent ? parent.position + parent.rotation * localPosition : localPosition;
            set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform newParent)
        {
            var (oldPosition, oldRotation) = (position, rotation);
            parent = newParent;
            SetPositionAndRotation(oldPosition, oldRotation);
        }

        public void SetPositionAndRotation(Vector3 newPosition, Quaternion newRotation)
        {
            position = newPosition;
            rotation = newRotation;
        }

        public void Rotate(float x, float y, float z) => localRotation *= Quaternion.Euler(x, y, z);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            SetPositionAndRotation(point + turn * (position - point), turn * rotation);
        }

        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
    }

    public class Camera : Component
    {
    }

    public abstract class StateMachineBehaviour : Object
    {
    }

    public static class Application
    {
        public static bool isPlaying { get; set; } = true;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float until;

        public WaitForSecondsRealtime(float time) => until = Time.realtimeSinceStartup + time;
    }

    /// <summary>
    /// The engine's game and real clocks; game time stops while timeScale is 0.
    /// </summary>
    public static class Time
    {
        internal static float levelLoadTime;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter, while Unity lets scripts change Time.fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
    }

    /// <summary>
    /// Axes and held buttons set by the host before a frame.
    /// </summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly HashSet<string> Held = new HashSet<string>();
        internal static HashSet<string> heldLastFrame = new HashSet<string>();

        /// <summary>
        /// Returns the host's value as set, with no smoothing, and 0 for an axis never set; Unity
        /// eases keyboard axes toward their target and gives an error for an axis that is not
        /// defined.
        /// </summary>
        public static float GetAxis(string axisName) => Axes.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => Held.Contains(buttonName) && !heldLastFrame.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !Held.Contains(buttonName) && heldLastFrame.Contains(buttonName);
    }

    /// <summary>
    /// The player loop: the host calls Frame once per frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        private static readonly List<(Object owner, IEnumerator routine)> coroutines = new List<(Object, IEnumerator)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static double fixedTimeLeft;

        public static void Frame(float seconds)
        {
            if (SceneManager.pending != null)
                LoadPendingScene();

            var delta = seconds * Time.timeScale;
            Time.realtimeSinceStartup += seconds;
            Time.time += delta;

            foreach (var component in Live().Where(c => !c.started))
            {
                component.started = true;
                Call(component, "Start");
            }

            Time.deltaTime = Time.fixedDeltaTime;
            for (fixedTimeLeft += delta; fixedTimeLeft >= Time.fixedDeltaTime - 1e-6; fixedTimeLeft -= Time.fixedDeltaTime)
            {
                Each("FixedUpdate");
                Physics.Step();
            }

            Time.deltaTime = delta;
            Each("Update");
            foreach (var coroutine in coroutines.ToArray())
                if (!coroutine.owner || !Resume(coroutine.routine))
                    coroutines.Remove(coroutine);
            Each("LateUpdate");

            foreach (var destroy in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(destroy);
                destroy.obj.destroyed = true;
                objects.Remove(destroy.obj as GameObject);
            }

            Input.heldLastFrame = new HashSet<string>(Input.Held);
        }

        private static void LoadPendingScene()
        {
            foreach (var obj in objects)
                obj.destroyed = true;
            objects.Clear();
            destroys.Clear();
            coroutines.Clear();
            Physics.contacts.Clear();
            Time.levelLoadTime = Time.time;

            var scene = SceneManager.pending;
            SceneManager.pending = null;
            SceneManager.Scenes[scene]();
        }

        private static List<Component> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();

        private static void Each(string message)
        {
            foreach (var component in Live().Where(c => c.started))
                Call(component, message);
        }

        internal static void StartCoroutine(Object owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((owner, routine));
        }

        private static bool Resume(IEnumerator routine) =>
            routine.Current is WaitForSecondsRealtime wait && Time.realtimeSinceStartup < wait.until || routine.MoveNext();

        /// <summary>
        /// Calls a lifecycle method by name, public or private, the most derived one; a script's
        /// exception is logged and the loop goes on.
        /// </summary>
        internal static void Call(Component component, string message, params object[] args)
        {
            var type = component.GetType();
            if (!methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, message)] = method;
            }

            try
            {
                method?.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
