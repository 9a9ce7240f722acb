// Stands in for the Unity engine's player loop and scene/asset database: the host entry points (not Unity API) that the launcher and tests drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly object printLock = new object();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        // Live (non-asset) objects and behaviours in creation order; destroyed ones are dropped at the end of a frame.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour target, MethodInfo method, double due)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        private static readonly List<(Object target, double due)> destroyQueue = new List<(Object, double)>();
        internal static int prefabDepth;
        internal static SceneData building;

        public static TextWriter Output { get; set; } = Console.Out;

        public static bool QuitRequested { get; internal set; }

        public static void Print(string line)
        {
            lock (printLock) Output.WriteLine(line);
        }

        public static void Reset(string persistentDataPath, string streamingAssetsPath, int seed)
        {
            foreach (var go in objects)
            {
                go.m_destroyed = true;
                foreach (var c in go.m_components) c.m_destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            assets.Clear();
            prefabDepth = 0;
            building = null;
            SceneManager.Reset();
            AndroidJavaObject.ClearClasses();
            SocialPlatforms.Local.Reset();
            Time.Reset();
            Input.Reset();
            QuitRequested = false;
            if (!string.IsNullOrEmpty(persistentDataPath)) Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
            Application.streamingAssetsPath = streamingAssetsPath;
            Random.InitState(seed);
            PlayerPrefs.Load();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

        public static void RegisterJavaClass(string javaClassName, Type replacement)
        {
            AndroidJavaObject.RegisterClass(javaClassName, replacement);
        }

        // Every GameObject created inside build is an asset (a prefab): in no scene, never sent a message, not found by Find*.
        public static GameObject Prefab(Func<GameObject> build)
        {
            prefabDepth++;
            try { return build(); }
            finally { prefabDepth--; }
        }

        public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }

        public static void PressMouse(int button) { Input.pendingButtons.Add(button); }

        public static void SendApplicationPause(bool paused) { Broadcast(b => b.Messages.OnApplicationPause, paused); }

        public static void SendApplicationFocus(bool focus) { Broadcast(b => b.Messages.OnApplicationFocus, focus); }

        public static void SendApplicationQuit() { Broadcast(b => b.Messages.OnApplicationQuit, null); }

        private static void Broadcast(Func<Behaviour, MethodInfo> message, object arg)
        {
            object[] args = arg == null ? null : new[] { arg };
            foreach (var b in behaviours.ToArray())
                if (b.m_awake && !b.m_destroyed && b.gameObject.activeInHierarchy) Send(b, message(b), args);
        }

        // One frame, in Unity's order.
        public static void Step(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            Input.BeginFrame();
            SceneManager.Process();
            RunStarts();
            // The fixed-step loop runs FixedUpdate and WaitForFixedUpdate resumptions but no
            // physics simulation, unlike Unity. It also has no maximumDeltaTime limit on how many
            // steps catch up in one frame.
            while (Time.NextFixedStep())
            {
                Run(b => b.Messages.FixedUpdate);
                ResumeCoroutines(c => c.wait is WaitForFixedUpdate);
            }
            RunStarts();
            Run(b => b.Messages.Update);
            ResumeCoroutines(c => c.Ready());
            RunInvokes();
            // After LateUpdate the frame only handles destroys and cleanup, with no rendering,
            // OnGUI or end-of-frame pass as in Unity.
            Run(b => b.Messages.LateUpdate);
            ProcessDestroyQueue();
            objects.RemoveAll(go => go.m_destroyed);
            behaviours.RemoveAll(b => b.m_destroyed);
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        private static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                var b = behaviours[i];
                if (!b.m_live || b.m_started) continue;
                b.m_started = true;
                Send(b, b.Messages.Start);
            }
        }

        private static void Run(Func<Behaviour, MethodInfo> message)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                var b = behaviours[i];
                if (b.m_live && b.m_started) Send(b, message(b));
            }
        }

        private static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            int count = coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                var c = coroutines[i];
                if (!c.done && ready(c)) c.Run();
            }
        }

        internal static void AddInvoke(MonoBehaviour target, MethodInfo method, float delay)
        {
            invokes.Add((target, method, Time.time + (double)delay));
        }

        private static void RunInvokes()
        {
            double now = Time.time;
            foreach (var call in invokes.ToArray())
            {
                if (call.target.m_destroyed) invokes.Remove(call);
                else if (call.due <= now)
                {
                    invokes.Remove(call);
                    Send(call.target, call.method);
                }
            }
        }

        // Calls a message; an exception it throws is logged, as Unity does, and does not stop the caller.
        internal static void Send(object target, MethodInfo method, object[] args = null)
        {
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        // Awake (once) then OnEnable for a behaviour whose object is active and not held back.
        internal static void Wake(Behaviour b)
        {
            var go = b.gameObject;
            if (b.m_destroyed || go.Silent || !go.activeInHierarchy) return;
            if (!b.m_awake)
            {
                b.m_awake = true;
                Send(b, b.Messages.Awake);
            }
            if (b.m_enabled && !b.m_live && !b.m_destroyed && go.activeInHierarchy)
            {
                b.m_live = true;
                Send(b, b.Messages.OnEnable);
            }
        }

        internal static void Sleep(Behaviour b)
        {
            if (!b.m_live) return;
            b.m_live = false;
            Send(b, b.Messages.OnDisable);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is Behaviour b && go.activeInHierarchy) Wake(b);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is Behaviour b)
                {
                    Sleep(b);
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                }
        }

        // After a builder returns: Awake/OnEnable to every active object of the scene, in creation order.
        internal static void WakeScene(SceneData scene)
        {
            foreach (var go in objects.ToArray())
                if (!go.m_destroyed && go.RootScene == scene && go.activeInHierarchy) Activate(go);
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            destroyQueue.Add((target, Time.time + (double)delay));
        }

        private static void ProcessDestroyQueue()
        {
            for (int round = 0; round < 10 && destroyQueue.Count > 0; round++)
            {
                double now = Time.time;
                var due = destroyQueue.FindAll(d => d.due <= now);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(d => d.due <= now);
                foreach (var d in due) DestroyNow(d.target);
            }
        }

        // OnDisable then OnDestroy (for what was awake), then the object and everything under it is gone.
        internal static void DestroyNow(Object target)
        {
            if ((object)target == null || target.m_destroyed) return;
            if (target is GameObject root)
            {
                var all = new List<GameObject>();
                root.Collect(all, true);
                foreach (var go in all) Deactivate(go);
                foreach (var go in all)
                    foreach (var c in go.m_components.ToArray())
                        if (c is Behaviour b && b.m_awake && !b.m_destroyed) Send(b, b.Messages.OnDestroy);
                foreach (var go in all)
                {
                    go.m_destroyed = true;
                    foreach (var c in go.m_components) c.m_destroyed = true;
                }
                root.transform.Detach();
            }
            else if (target is Transform)
                Debug.LogError("A Transform can't be destroyed on its own: destroy its GameObject");
            else if (target is Component c)
            {
                if (c is Behaviour b)
                {
                    Sleep(b);
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                    if (b.m_awake) Send(b, b.Messages.OnDestroy);
                }
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
            }
            else target.m_destroyed = true;
        }
    }
}
