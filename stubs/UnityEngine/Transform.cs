// Stand-in for the Unity engine: Transform (hierarchy, local and world position/rotation/scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Re-parenting keeps the world position, rotation and scale.
        public Transform parent
        {
            get => parentT;
            set
            {
                if (ReferenceEquals(value, parentT)) return;
                Vector3 p = position, s = Scale;
                Quaternion r = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                localScale = value is null ? s : Vector3.Div(s, value.Scale);
                Engine.Wake(gameObject);
            }
        }

        public int childCount => children.Count;
        /// <summary>
        /// An out-of-range index throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
                if ((t = t.children.Find(c => c.name == part)) is null) return null;
            return t;
        }

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        internal Vector3 Scale => parentT is null ? localScale : Vector3.Mul(parentT.Scale, localScale);
        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Mul(Scale, p);
        internal Vector3 InverseTransformPoint(Vector3 p) => Vector3.Div(Quaternion.Inverse(rotation) * (p - position), Scale);
    }
}
