// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour: the messages Unity sends by name, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject constructing;
        internal GameObject m_gameObject = constructing;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.m_transform; } }

        internal override string GetName() { return m_gameObject.name; }

        internal override void SetName(string value) { m_gameObject.name = value; }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>(bool includeInactive = false) { return m_gameObject.GetComponentInParent<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awake;     // Awake was sent
        internal bool m_live;      // OnEnable was sent and OnDisable not since
        internal bool m_started;   // Start was sent
        private Messages messages;

        internal Messages Messages { get { return messages ?? (messages = Messages.For(GetType())); } }

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (value) EngineHost.Wake(this);
                else EngineHost.Sleep(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject.activeInHierarchy; } }
    }

    // The message methods a behaviour's class declares (any visibility, inherited ones too), looked up once per class.
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy,
            OnApplicationPause, OnApplicationFocus, OnApplicationQuit;

        public static Messages For(Type type)
        {
            if (cache.TryGetValue(type, out var m)) return m;
            var bools = new[] { typeof(bool) };
            return cache[type] = new Messages
            {
                Awake = Find(type, "Awake"),
                OnEnable = Find(type, "OnEnable"),
                Start = Find(type, "Start"),
                FixedUpdate = Find(type, "FixedUpdate"),
                Update = Find(type, "Update"),
                LateUpdate = Find(type, "LateUpdate"),
                OnDisable = Find(type, "OnDisable"),
                OnDestroy = Find(type, "OnDestroy"),
                OnApplicationPause = Find(type, "OnApplicationPause", bools),
                OnApplicationFocus = Find(type, "OnApplicationFocus", bools),
                OnApplicationQuit = Find(type, "OnApplicationQuit"),
            };
        }

        public static MethodInfo Find(Type type, string name, Type[] parameters = null)
        {
            for (var t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, parameters ?? Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        // Runs the routine at once up to its first yield; it then resumes as what it yielded says.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!m_gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine on inactive object " + name + ": not started");
                return null;
            }
            var c = new Coroutine(this, routine);
            m_coroutines.Add(c);
            EngineHost.coroutines.Add(c);
            c.Run();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var c in m_coroutines.ToArray()) c.Stop();
        }

        // Calls the method of that name (any visibility) after time seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            var method = Messages.Find(GetType(), methodName);
            if (method == null)
                Debug.LogError("Invoke: " + GetType().Name + " has no method " + methodName);
            else
                EngineHost.AddInvoke(this, method, time);
        }
    }
}
