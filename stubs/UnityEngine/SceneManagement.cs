// Stands in for UnityEngine.SceneManagement: scenes are built by the builders registered with EngineHost.RegisterScene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneData
    {
        internal string name;
        internal bool building, loaded;
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data?.name; } }

        public bool isLoaded { get { return data != null && data.loaded; } }

    }

    public static class SceneManager
    {
        private sealed class Request
        {
            internal AsyncOperation operation;
            internal string name;
            internal LoadSceneMode mode;
            internal SceneData unload;
            internal int frame;
        }

        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData active;
        internal static SceneData dontDestroyOnLoad = new SceneData { name = "DontDestroyOnLoad", loaded = true };
        private static readonly List<Request> requests = new List<Request>();

        public static int sceneCount { get { return scenes.Count; } }

        public static Scene GetSceneAt(int index) { return new Scene(scenes[index]); }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(scenes.Find(s => s.name == name));
        }

        // The scene is built on the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(sceneName, mode);
        }

        // Loads on a later frame; with allowSceneActivation false it waits at progress 0.9 until it is set.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (sceneName == null || !EngineHost.scenes.ContainsKey(sceneName))
            {
                Debug.LogError("LoadScene: no scene named " + sceneName);
                return null;
            }
            return Queue(new Request { name = sceneName, mode = mode });
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        // Destroys the scene's objects on the next frame.
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded)
            {
                Debug.LogError("UnloadSceneAsync: that scene is not loaded");
                return null;
            }
            // Unity does not unload the last loaded scene; this stub queues it like any other, and
            // Unload then leaves active null.
            return Queue(new Request { unload = scene.data });
        }

        private static AsyncOperation Queue(Request request)
        {
            request.operation = new AsyncOperation();
            request.frame = Time.frameCount;
            requests.Add(request);
            return request.operation;
        }

        // Called at the start of each frame: completes the requests made on earlier frames, in order.
        internal static void Process()
        {
            foreach (var r in requests.ToArray())
            {
                if (r.frame >= Time.frameCount) continue;
                if (r.unload == null && !r.operation.allowSceneActivation) continue;
                requests.Remove(r);
                if (r.unload != null) Unload(r.unload);
                else Build(r.name, r.mode);
                r.operation.m_done = true;
            }
        }

        private static void Build(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in scenes.ToArray()) Unload(s);
            var scene = new SceneData { name = name, building = true };
            scenes.Add(scene);
            if (active == null || mode == LoadSceneMode.Single) active = scene;
            var outer = EngineHost.building;
            EngineHost.building = scene;
            try { EngineHost.scenes[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally
            {
                EngineHost.building = outer;
                scene.building = false;
            }
            scene.loaded = true;
            EngineHost.WakeScene(scene);
        }

        private static void Unload(SceneData scene)
        {
            if (!scenes.Remove(scene)) return;
            scene.loaded = false;
            foreach (var go in EngineHost.objects.ToArray())
                if (!go.m_destroyed && go.transform.parent == null && go.m_scene == scene) EngineHost.DestroyNow(go);
            if (active == scene) active = scenes.Count > 0 ? scenes[0] : null;
        }

        internal static void Reset()
        {
            scenes.Clear();
            requests.Clear();
            active = null;
        }
    }
}
