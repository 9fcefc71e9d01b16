// Stand-in for the engine's Transform and RectTransform: a parent/child hierarchy with local and
// world positions, rotations and scales, and the UI rectangle maths of anchors, offsets and
// sizes, written from the game's calls. Not the engine's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => Children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => Children[index];
        public IEnumerator GetEnumerator() => Children.ToArray().GetEnumerator();

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>
        /// Scales are multiplied axis by axis and the parents' rotations are ignored, so under a
        /// rotated parent with uneven scale this differs from Unity, whose lossyScale comes from
        /// the full world matrix.
        /// </summary>
        public Vector3 lossyScale => _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get { return _parent == null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var scale = lossyScale;
            var local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        private static float Divide(float value, float by) => by == 0f ? 0f : value / by;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>
        /// Unity refuses to parent a transform under itself or one of its descendants; this stub
        /// makes no such check.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (_parent == newParent)
            {
                return;
            }
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            var wasActive = gameObject.activeInHierarchy;
            _parent?.Children.Remove(this);
            _parent = newParent;
            _parent?.Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            Runtime.ActiveChanged(gameObject, wasActive);
        }

        internal void SetParentSilently(Transform newParent)
        {
            _parent?.Children.Remove(this);
            _parent = newParent;
            _parent?.Children.Add(this);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        /// <summary>Swaps this transform for a RectTransform holding the same place in the hierarchy.</summary>
        internal RectTransform MakeRect()
        {
            if (this is RectTransform rect)
            {
                return rect;
            }
            var replacement = new RectTransform { m_LocalPosition = m_LocalPosition, m_LocalRotation = m_LocalRotation, m_LocalScale = m_LocalScale };
            replacement.Attach(gameObject);
            replacement._parent = _parent;
            if (_parent != null)
            {
                _parent.Children[_parent.Children.IndexOf(this)] = replacement;
            }
            replacement.Children.AddRange(Children);
            foreach (var child in Children)
            {
                child._parent = replacement;
            }
            gameObject.Components[0] = replacement;
            return replacement;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchoredPosition;
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        /// <summary>The parent's rectangle size, or the screen's for a rectangle at the top of a canvas.</summary>
        private Vector2 ParentSize => parent is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height);

        public Rect rect
        {
            get
            {
                var parentSize = ParentSize;
                var size = Vector2.Scale(parentSize, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                var offset = value - offsetMin;
                m_SizeDelta -= offset;
                m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                var offset = value - offsetMax;
                m_SizeDelta += offset;
                m_AnchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var parentSize = ParentSize;
            if (axis == Axis.Horizontal)
            {
                m_SizeDelta.x = size - parentSize.x * (m_AnchorMax.x - m_AnchorMin.x);
            }
            else
            {
                m_SizeDelta.y = size - parentSize.y * (m_AnchorMax.y - m_AnchorMin.y);
            }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Bounds of the rectangle and of its rectangle children, in its own space.</summary>
        public static Bounds CalculateRelativeRectTransformBounds(Transform trans)
        {
            var own = trans as RectTransform;
            // When trans is not a RectTransform, the box starts as a zero-size point at the
            // origin, so the result always contains the origin, which Unity's bounds built from
            // child corners alone need not.
            var bounds = own != null ? new Bounds(own.rect.center, own.rect.size) : new Bounds(Vector3.zero, Vector3.zero);
            foreach (var child in trans.GetComponentsInChildren<RectTransform>())
            {
                if (child == own)
                {
                    continue;
                }
                var r = child.rect;
                // Each child rectangle is moved only by the world-position difference, ignoring
                // rotation and scale, whereas Unity maps the child's world corners into trans's
                // local space.
                var offset = (Vector2)(child.position - trans.position);
                bounds.Encapsulate(new Bounds(r.center + offset, r.size));
            }
            return bounds;
        }
    }
}
