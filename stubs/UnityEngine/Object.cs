// Stands in for UnityEngine.Object: names, instance ids, null after Destroy, Instantiate (a clone with references into the copied tree remapped), Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

// [Serializable]/[NonSerialized] are read here as Unity's serializer reads them, not for formatter serialization.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        internal readonly int m_id = ++nextId;
        internal bool m_destroyed;
        private string m_name = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_name; }

        internal virtual void SetName(string value) { m_name = value; }

        public override string ToString() { return name; }

        // As Unity: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null, bNull = (object)b == null;
            if (aNull && bNull) return true;
            if (bNull) return a.m_destroyed;
            if (aNull) return b.m_destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return m_id; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, true, (position, rotation));
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if ((object)obj != null && !obj.m_destroyed) EngineHost.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
                Debug.LogWarning("DontDestroyOnLoad ignored: " + go.name + " has a parent");
            else
                go.m_scene = SceneManager.dontDestroyOnLoad;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Find(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Find(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        // Active objects of live scenes (never assets), in creation order.
        private static IEnumerable<Object> Find(Type type)
        {
            foreach (var go in EngineHost.objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_components.ToArray())
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- Instantiate ----

        private static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3, Quaternion)? place)
        {
            if ((object)original == null || original.m_destroyed)
                throw new ArgumentException("Instantiate of a null or destroyed object");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var clones = new List<GameObject>();
            var root = CloneTree(srcRoot, map, clones);
            root.name = srcRoot.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            Transform src = srcRoot.transform, t = root.transform;
            if (parent != null) t.Attach(parent);
            if (place != null) { t.position = place.Value.Item1; t.rotation = place.Value.Item2; }
            else if (parent == null || worldSpace) { t.position = src.position; t.rotation = src.rotation; }
            foreach (var go in clones) go.m_hold = false;
            foreach (var go in clones)
                if (!go.Silent && go.activeInHierarchy) EngineHost.Activate(go);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> clones)
        {
            var go = new GameObject(src.name, src.transform.GetType(), true);
            clones.Add(go);
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            Transform s = src.transform, t = go.transform;
            map[s] = t;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            CopyFields(s, t, map);
            foreach (var c in src.m_components)
                if (!(c is Transform)) map[c] = go.NewComponent(c.GetType());
            foreach (var child in s.m_children) CloneTree(child.gameObject, map, clones).transform.Attach(t);
            return go;
        }

        // ---- Serialized field copy, as Unity's serializer would carry the values over ----

        private static readonly Assembly engine = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        private static bool IsCore(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(ValueType);
        }

        // Fields carried over: in the engine's own types every instance field not marked [NonSerialized];
        // in game types the public or [SerializeField] ones of a type Unity serializes.
        private static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsCore(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (t.Assembly != engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        || !Serializable(f.FieldType))) continue;
                    list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.Assembly == engine || DeepCopied(t);
        }

        private static bool DeepCopied(Type t)
        {
            return t.Assembly == engine ? !typeof(Delegate).IsAssignableFrom(t)
                : (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly
                    && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth + 1));
        }

        // Nested plain objects are copied up to Unity's serialization depth limit (10 levels).
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // Here a null field stays null in the clone. Unity's serializer has no null for a
            // [Serializable] class field and gives such a field a new default instance instead.
            if (value == null || depth > 10) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            // The copy takes the value's runtime type. Unity's serializer goes by the field's
            // declared type, so in Unity a derived instance held in a base-typed field comes back
            // as the base type.
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Delegate d)
            {
                Delegate result = null;
                foreach (var call in d.GetInvocationList())
                    result = Delegate.Combine(result, call.Target is Object target && map.TryGetValue(target, out var m)
                        ? Delegate.CreateDelegate(call.GetType(), m, call.Method) : call);
                return result;
            }
            if (value is Array array)
            {
                if (t.GetElementType().IsPrimitive) return array.Clone();
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)value) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (!DeepCopied(t)) return value;
            // A boxed struct is already a copy; a class gets a new instance (its constructor runs, as Unity's does).
            object result2 = t.IsValueType ? value
                : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, result2, map, depth);
            return result2;
        }
    }
}
