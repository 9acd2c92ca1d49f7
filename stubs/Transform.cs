// Stand-in for the Unity engine: the transform hierarchy, with world and local position, rotation
// and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Read-only here; Unity also lets parent be set.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
        }

        public Vector3 position
        {
            get { return parent ? parent.TransformPoint(localPosition) : localPosition; }
            set { localPosition = parent ? parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parent ? parent.rotation * localRotation : localRotation; }
            set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
        }

        public Vector3 lossyScale
        {
            get { return parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        /// <summary>
        /// Keeps the world position and rotation unless told otherwise; an object that becomes
        /// active this way wakes.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;

            Detach();
            parentTransform = newParent;
            Attach();

            // Only position and rotation are restored; localScale stays, so the world scale
            // changes under a scaled parent, unlike Unity.
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }

            EngineLoop.Awaken(gameObject);
        }

        public void SetAsLastSibling()
        {
            Detach();
            Attach();
        }

        internal void Detach()
        {
            if (parentTransform is null)
            {
                EngineLoop.roots.Remove(gameObject);
            }
            else
            {
                parentTransform.children.Remove(this);
            }
        }

        void Attach()
        {
            if (parentTransform is null)
            {
                EngineLoop.roots.Add(gameObject);
            }
            else
            {
                parentTransform.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal override void OnCopied()
        {
            children = new List<Transform>();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Just local x and y here, unlike Unity, which measures it from the anchors to the pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
