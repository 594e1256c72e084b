// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform, the hierarchy and the pose
// (local position, rotation and scale; world values computed through the parents). Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World
    }

    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionField = Vector3.zero;
        private Quaternion localRotationField = Quaternion.identity;
        private Vector3 localScaleField = Vector3.one;

        internal Transform()
        {
        }

        // ---- hierarchy

        public Transform parent
        {
            get { return parentField; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
                throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        /// <summary>The direct child of that name (a "a/b" path goes down step by step); inactive
        /// children too.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>With worldPositionStays the world position, rotation and scale are kept; else the
        /// local ones.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField)
                return;
            for (Transform t = p; t != null; t = t.parentField)
            {
                if (t == this)
                {
                    Debug.LogError("SetParent: a transform cannot become a child of itself or its descendants.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Detach();
            Attach(p);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScaleField = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            gameObject.RefreshHierarchy();
        }

        internal void Detach()
        {
            if (parentField != null)
                parentField.children.Remove(this);
            parentField = null;
        }

        internal void Attach(Transform p)
        {
            parentField = p;
            if (p != null)
                p.children.Add(this);
        }

        /// <summary>Puts replacement where this transform is: same parent slot, same children.</summary>
        internal void ReplaceWith(Transform replacement)
        {
            replacement.parentField = parentField;
            if (parentField != null)
                parentField.children[parentField.children.IndexOf(this)] = replacement;
            parentField = null;
            foreach (Transform child in children)
            {
                child.parentField = replacement;
                replacement.children.Add(child);
            }
            children.Clear();
        }

        internal virtual void CopyPoseTo(Transform other)
        {
            other.localPositionField = localPositionField;
            other.localRotationField = localRotationField;
            other.localScaleField = localScaleField;
            RectTransform a = this as RectTransform;
            RectTransform b = other as RectTransform;
            if (a != null && b != null)
                b.sizeDelta = a.sizeDelta;
        }

        // ---- pose

        public Vector3 localPosition
        {
            get { return localPositionField; }
            set { localPositionField = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationField; }
            set { localRotationField = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleField; }
            set { localScaleField = value; }
        }

        public Vector3 position
        {
            get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
            set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        /// <summary>The product of the scales up the hierarchy (rotations are not taken into account).</summary>
        public Vector3 lossyScale
        {
            get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public Vector3 localEulerAngles
        {
            set { localRotationField = Quaternion.Euler(value); }
        }

        /// <summary>The world x axis; setting it turns the object the shortest way from x to the value
        /// (the opposite direction is a half turn about y).</summary>
        public Vector3 right
        {
            get { return rotation * new Vector3(1f, 0f, 0f); }
            set { rotation = FromRight(value); }
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World)
                position = position + translation;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 v = localPositionField + localRotationField * Vector3.Scale(localScaleField, point);
            return parentField == null ? v : parentField.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 v = parentField == null ? point : parentField.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotationField) * (v - localPositionField), localScaleField);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        private static Quaternion FromRight(Vector3 to)
        {
            float length = to.magnitude;
            if (length < 1e-6f)
                return Quaternion.identity;
            Vector3 n = to / length;
            if (n.x > 0.999999f)
                return Quaternion.identity;
            if (n.x < -0.999999f)
                return new Quaternion(0f, 1f, 0f, 0f);
            // cross(x axis, n) = (0, -n.z, n.y); the half-way quaternion, normalised.
            float qx = 0f;
            float qy = -n.z;
            float qz = n.y;
            float qw = 1f + n.x;
            float m = (float)System.Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
            return new Quaternion(qx / m, qy / m, qz / m, qw / m);
        }
    }

    /// <summary>The transform of a UI object. anchoredPosition is the local x, y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            // This maps straight onto the local x and y. In Unity, anchoredPosition is measured
            // from the anchor reference point, so the two agree only when that point lies on the
            // parent's pivot.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
