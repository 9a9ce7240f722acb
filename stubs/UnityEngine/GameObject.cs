// Stands in for UnityEngine.GameObject: active flags with OnEnable/OnDisable cascades, components, lookups, layer and tag.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_asset;    // made inside EngineHost.Prefab: never sent a message, never found
        internal bool m_hold;     // a clone being filled in by Instantiate
        internal SceneData m_scene;   // the scene of a root object

        /// <summary>
        /// Any value is accepted here, whereas Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Named "GameObject" in this stub, while Unity's parameterless constructor gives "New Game
        /// Object".
        /// </summary>
        public GameObject() : this("GameObject") { }

        public GameObject(string name) : this(name, typeof(Transform), false) { }

        internal GameObject(string name, Type transformType, bool hold)
        {
            this.name = name;
            m_hold = hold;
            if (EngineHost.prefabDepth > 0) m_asset = true;
            else
            {
                m_scene = EngineHost.building ?? SceneManager.active;
                EngineHost.objects.Add(this);
            }
            m_transform = (Transform)NewComponent(transformType);
        }

        public Transform transform { get { return m_transform; } }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_transform; t != null; t = t.m_parent)
                    if (!t.gameObject.m_activeSelf) return false;
                return true;
            }
        }

        internal SceneData RootScene { get { return m_transform.root.gameObject.m_scene; } }

        // No message reaches an asset, a clone being filled in, or an object of a scene whose builder is running.
        internal bool Silent
        {
            get
            {
                if (m_asset || m_hold) return true;
                var scene = RootScene;
                return scene != null && scene.building;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            ChangeHierarchy(() => m_activeSelf = value);
        }

        // Applies a change that may turn this object and its children on or off in the hierarchy, then sends
        // Awake/OnEnable to what became active and OnDisable to what became inactive.
        internal void ChangeHierarchy(Action change)
        {
            var all = new List<GameObject>();
            Collect(all, true);
            var was = all.ConvertAll(go => go.activeInHierarchy);
            change();
            for (int i = 0; i < all.Count; i++)
            {
                var go = all[i];
                if (go.m_destroyed || go.Silent || was[i] == go.activeInHierarchy) continue;
                if (was[i]) EngineHost.Deactivate(go);
                else EngineHost.Activate(go);
            }
        }

        // This object and its descendants, depth first; with includeInactive false, inactive branches are skipped.
        internal void Collect(List<GameObject> list, bool includeInactive)
        {
            if (!includeInactive && !m_activeSelf) return;
            list.Add(this);
            foreach (var child in m_transform.m_children) child.gameObject.Collect(list, includeInactive);
        }

        // Calls the method of that name (any visibility, no parameter or one taking value) on every behaviour of this active object.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var c in m_components.ToArray())
                {
                    if (!(c is MonoBehaviour)) continue;
                    var method = Messages.Find(c.GetType(), methodName, new[] { value?.GetType() ?? typeof(object) })
                        ?? Messages.Find(c.GetType(), methodName);
                    if (method == null) continue;
                    received = true;
                    EngineHost.Send(c, method, method.GetParameters().Length == 1 ? new[] { value } : null);
                }
            if (!received) Debug.LogError("SendMessage: nothing on " + name + " has a method " + methodName);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return ReplaceTransform(componentType);
            // Only the first type of each RequireComponent is added here, whereas Unity also
            // honors the second and third.
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
            // DisallowMultipleComponent is not checked here, so a duplicate is added where Unity
            // refuses it.
            var c = NewComponent(componentType);
            if (c is Behaviour b) EngineHost.Wake(b);
            return c;
        }

        // As in Unity, adding a RectTransform turns the Transform into one, keeping its values and children.
        private Transform ReplaceTransform(Type type)
        {
            var old = m_transform;
            if (type.IsInstanceOfType(old)) return old;
            var t = (Transform)NewComponent(type);
            m_components.Remove(t);
            m_components[0] = m_transform = t;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = t;
            t.m_parent = old.m_parent;
            foreach (var child in old.m_children) { child.m_parent = t; t.m_children.Add(child); }
            old.m_destroyed = true;
            return t;
        }

        internal Component NewComponent(Type type)
        {
            Component.constructing = this;
            var c = (Component)Activator.CreateInstance(type, true);
            Component.constructing = null;
            c.m_gameObject = this;
            m_components.Add(c);
            if (!m_asset && c is Behaviour b) EngineHost.behaviours.Add(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var objects = new List<GameObject>();
            if (includeInactive || activeInHierarchy) Collect(objects, includeInactive);
            var found = new List<T>();
            foreach (var go in objects)
                foreach (var c in go.m_components)
                    if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = m_transform; t != null; t = t.m_parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }
    }
}
