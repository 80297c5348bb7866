// Stand-in for UnityEngine.Transform and RectTransform: a real parent/child hierarchy with
// names, Find by "a/b" path, sibling order and local/world positions (translation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos = Vector3.zero;
        private Vector3 localScl = Vector3.one;
        private Quaternion localRot = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            Vector3 world = position;
            List<Behaviour> before = Engine.ActiveBehaviours(gameObject);
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.ApplyActivation(gameObject, before);
        }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in current.children)
                {
                    if (c.name == part && !c.destroyed) { next = c; break; }
                }
                if (next == null)
                {
                    // Unity's Find returns null for a missing child; here a placeholder parent
                    // instead makes one with that name.
                    if (!current.gameObject.placeholder) return null;
                    next = Engine.NewPlaceholder(part, current).transform;
                }
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex() { return parentTransform != null ? parentTransform.children.IndexOf(this) : Engine.RootIndex(gameObject); }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, while Unity reorders root objects within their
            // scene.
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScl;
                for (Transform t = parentTransform; t != null; t = t.parentTransform) s = Vector3.Scale(s, t.localScl);
                return s;
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPos;
                // Parent rotation is left out, unlike Unity, whose world position also turns with
                // the parents' rotations.
                return parentTransform.position + Vector3.Scale(localPos, parentTransform.lossyScale);
            }
            set
            {
                if (parentTransform == null) { localPos = value; return; }
                Vector3 s = parentTransform.lossyScale;
                Vector3 d = value - parentTransform.position;
                localPos = new Vector3(s.x != 0 ? d.x / s.x : 0, s.y != 0 ? d.y / s.y : 0, s.z != 0 ? d.z / s.z : 0);
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            // Unity takes the set value as the world rotation; this stub stores it as the local
            // one.
            set { localRot = value; }
        }
    }

    public class RectTransform : Transform
    {
        private Vector2 size = new Vector2(100, 100);

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Vector2 sizeDelta { get { return size; } set { size = value; } }

        public Vector2 offsetMin
        {
            // Size is sizeDelta here whatever the anchors; in Unity that holds only when anchorMin
            // equals anchorMax.
            get { return anchoredPosition - Vector2.Scale(size, pivot); }
            set
            {
                Vector2 max = offsetMax;
                size = max - value;
                anchoredPosition = value + Vector2.Scale(size, pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(size, Vector2.one - pivot); }
            set
            {
                Vector2 min = offsetMin;
                size = value - min;
                anchoredPosition = min + Vector2.Scale(size, pivot);
            }
        }
    }
}
