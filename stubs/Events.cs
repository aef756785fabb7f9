// Stand-in for the Unity engine's events, UI widgets and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A list of listeners; one whose target is a destroyed Object is skipped.
    /// </summary>
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        private readonly List<TAction> listeners = new List<TAction>();

        public void AddListener(TAction call) => listeners.Add(call);
        public void RemoveListener(TAction call) => listeners.Remove(call);

        protected TAction[] Live => listeners.Where(l => !(l.Target is Object target) || target).ToArray();
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke()
        {
            foreach (var listener in Live)
                listener();
        }
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (var listener in Live)
                listener(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Slider : Component
    {
        private float current;
        public float maxValue = 1f;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, 0, maxValue);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads the scenes that the host registers by name, before the next frame.
    /// </summary>
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static string pending;

        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}
