// Stand-in for Unity's Transform and RectTransform (UnityEngine). Unity cannot run here; world
// position is the parent's world position plus the local position times the parent's scale, and
// rotation is only held as Euler angles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [SerializeField] Vector3 _localPosition;
        [SerializeField] Vector3 _localScale = Vector3.one;
        [SerializeField] Vector3 _localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        /// <summary>Keeps the world position and angles, as Unity does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Vector3 angles = eulerAngles;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            position = world;
            eulerAngles = angles;
            if (!wasActive && gameObject.activeInHierarchy) Host.Activate(gameObject);
        }

        public virtual Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 lossyScale
        {
            // This is the product of the local scales up the chain with rotation left out, while
            // Unity's lossyScale also takes the parents' rotations into account.
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // World position here adds the local position scaled by the parent's lossy scale and
            // never applies the parent's rotation, unlike Unity, where a rotated parent also turns
            // the child's offset.
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(localPosition, parent.lossyScale); }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parent.lossyScale;
                Vector3 delta = value - parent.position;
                localPosition = new Vector3(Divide(delta.x, scale.x), Divide(delta.y, scale.y), Divide(delta.z, scale.z));
            }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public Vector3 eulerAngles
        {
            get { return parent == null ? localEulerAngles : Wrapped(parent.eulerAngles + localEulerAngles); }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { eulerAngles = eulerAngles }; }
            set { eulerAngles = value.eulerAngles; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            // Offsets the point by world position and scale alone, unlike Unity's TransformPoint,
            // which also rotates the point by the transform's rotation.
            return position + Vector3.Scale(point, lossyScale);
        }

        /// <summary>Used when a RectTransform takes the place of the plain Transform.</summary>
        internal void ReplaceWith(Transform other)
        {
            other._localPosition = _localPosition;
            other._localScale = _localScale;
            other._localEulerAngles = _localEulerAngles;
            other.parentTransform = parentTransform;
            other.children = children;
            foreach (Transform child in children) child.parentTransform = other;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = other;
            other.owner = owner;
            owner.components[owner.components.IndexOf(this)] = other;
            owner.transform = other;
        }

        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }
        static float Wrap(float angle) { angle %= 360f; return angle < 0f ? angle + 360f : angle; }
        static Vector3 Wrapped(Vector3 v) { return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z)); }
    }

    /// <summary>
    /// The rect comes from the parent's rect (or the screen for a root) by anchors and offsets; the
    /// local position is the pivot point inside the parent's rect, so moving it moves the offsets.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin = new Vector2(-50f, -50f);
        public Vector2 offsetMax = new Vector2(50f, 50f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        Rect parentRect
        {
            get { return parent is RectTransform p ? p.rect : new Rect(0f, 0f, Screen.width, Screen.height); }
        }

        Vector2 SizeIn(Rect outer)
        {
            return new Vector2(outer.width * (anchorMax.x - anchorMin.x) + offsetMax.x - offsetMin.x,
                outer.height * (anchorMax.y - anchorMin.y) + offsetMax.y - offsetMin.y);
        }

        public Rect rect
        {
            get
            {
                Vector2 size = SizeIn(parentRect);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                Rect outer = parentRect;
                Vector2 size = SizeIn(outer);
                return new Vector3(outer.x + outer.width * anchorMin.x + offsetMin.x + pivot.x * size.x,
                    outer.y + outer.height * anchorMin.y + offsetMin.y + pivot.y * size.y, base.localPosition.z);
            }
            set
            {
                Vector3 current = localPosition;
                Vector2 delta = new Vector2(value.x - current.x, value.y - current.y);
                offsetMin += delta;
                offsetMax += delta;
                base.localPosition = new Vector3(0f, 0f, value.z);
            }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }
}
