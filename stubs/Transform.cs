// Stand-in for Unity's Transform and RectTransform (UnityEngine): a 2D hierarchy with z rotation.
// Not the engine: only the members the game's scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [NonSerialized] Transform parentTransform;
        Vector3 position3 = Vector3.zero;
        float angle;
        Vector3 scale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// A root object answers 0 here; Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

        /// <summary>A child at a name or a path such as "bg/Button1", inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part && !c.gameObject.destroyed);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position, lossy = lossyScale;
            float worldAngle = WorldAngle;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else if (!gameObject.asset)
            {
                Engine.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
                angle = worldAngle - (p == null ? 0f : p.WorldAngle);
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                scale = new Vector3(lossy.x / ps.x, lossy.y / ps.y, lossy.z / ps.z);
            }
            Engine.Sync(gameObject);
        }

        public Vector3 localPosition { get { return position3; } set { position3 = value; } }

        public Vector3 localScale { get { return scale; } set { scale = value; } }

        /// <summary>
        /// Only a z angle is kept: the x and y of a rotation set here are dropped, and Euler angles
        /// read back always have zero x and y, unlike Unity's full 3D rotation.
        /// </summary>
        public Quaternion localRotation { get { return Quaternion.Euler(0, 0, angle); } set { angle = value.eulerAngles.z; } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            }
        }

        float WorldAngle { get { return angle + (parentTransform == null ? 0f : parentTransform.WorldAngle); } }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, ((WorldAngle % 360f) + 360f) % 360f); }
            set { angle = value.z - (parentTransform == null ? 0f : parentTransform.WorldAngle); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? position3 : parentTransform.TransformPoint(position3); }
            set { position3 = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = Rotate(new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z), angle) + position3;
            return parentTransform == null ? v : parentTransform.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Rotate((parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - position3, -angle);
            return new Vector3(v.x / scale.x, v.y / scale.y, v.z / scale.z);
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, cos = Mathf.Cos(r), sin = Mathf.Sin(r);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    /// <summary>UI transform: anchoredPosition is the local position, rect is sizeDelta about the centre.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }

        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
