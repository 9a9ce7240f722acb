// Stands in for UnityEngine.Transform and RectTransform: the hierarchy, local values and world values composed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_position;
        private Quaternion m_rotation = Quaternion.identity;
        private Vector3 m_scale = Vector3.one;

        public Vector3 localPosition { get { return m_position; } set { m_position = value; } }

        public Quaternion localRotation { get { return m_rotation; } set { m_rotation = value; } }

        public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }

        public Vector3 position
        {
            get { return m_parent == null ? m_position : m_parent.TransformPoint(m_position); }
            set { m_position = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_rotation : m_parent.rotation * m_rotation; }
            set { m_rotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        // The world scale, ignoring rotation between the levels, as Unity approximates it.
        public Vector3 lossyScale { get { return m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index) { return m_children[index]; }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetSiblingIndex(int index)
        {
            // Unity also reorders a root object among the roots of its scene; here a root
            // transform keeps its place and the call does nothing.
            if (m_parent == null) return;
            var siblings = m_parent.m_children;
            siblings.Remove(this);
            siblings.Insert(System.Math.Min(index, siblings.Count), this);
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        // Moves this under parent (null: to the root of its scene); worldPositionStays keeps its world values.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == m_parent) return;
            for (var t = parent; t != null; t = t.m_parent)
                if (t == this)
                {
                    Debug.LogError("Cannot set the parent of " + name + " to one of its children.");
                    return;
                }
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            gameObject.ChangeHierarchy(() =>
            {
                var scene = gameObject.RootScene;
                Detach();
                if (parent == null) gameObject.m_scene = scene;
                else Attach(parent);
                if (!worldPositionStays) return;
                position = worldPosition;
                rotation = worldRotation;
                m_scale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            });
        }

        internal void Detach()
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = null;
        }

        internal void Attach(Transform parent)
        {
            m_parent = parent;
            parent.m_children.Add(this);
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            var p = m_rotation * Vector3.Scale(m_scale, position) + m_position;
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            if (m_parent != null) position = m_parent.InverseTransformPoint(position);
            return Divide(Quaternion.Inverse(m_rotation) * (position - m_position), m_scale);
        }

        // Turns by angle degrees about axis, in local space.
        public void Rotate(Vector3 axis, float angle)
        {
            axis = axis.normalized;
            double half = angle * System.Math.PI / 360.0;
            float s = (float)System.Math.Sin(half);
            m_rotation = m_rotation * new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)System.Math.Cos(half));
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    // Layout values are kept as set; anchoredPosition is the local position (anchors at the parent's pivot).
    public sealed class RectTransform : Transform
    {
        private Vector2 m_sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

        // The local rectangle around the pivot (anchors and pivot stay at the centre, so the size is sizeDelta).
        public Rect rect { get { return new Rect(-0.5f * m_sizeDelta.x, -0.5f * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y); } }
    }
}
