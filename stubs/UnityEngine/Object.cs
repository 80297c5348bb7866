// Stand-in for UnityEngine.Object, GameObject, Component and Behaviour: the object hierarchy,
// components, activation, Find, Destroy and the placeholder rule for prefab contents.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61, DontSave = 52 }

    public class Object
    {
        private static int nextId = 1;
        private readonly int instanceId = nextId++;
        internal bool destroyed;
        private string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value ?? string.Empty; } }
        public HideFlags hideFlags { get; set; }

        public override int GetHashCode() { return instanceId; }
        /// <summary>
        /// Compares references only, unlike Unity's Equals, which also treats a destroyed object as
        /// equal to null, as == does here.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        /// <summary>Like Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target) { Engine.MarkDontDestroy(target); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
        /// <summary>
        /// worldPositionStays is not passed on, so the copy is parented the same way whichever
        /// value is given; in Unity, true keeps the copy's world position and rotation and false
        /// keeps its local ones.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Clone(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Engine.Clone(original, null);
            Transform t = Engine.TransformOf(copy);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        /// <summary>Blank copy for assets; clones share nothing mutable in this stand-in.</summary>
        internal virtual Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.name = name + "(Clone)"; return o; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        /// <summary>An object made from a placeholder prefab: missing children and components appear on demand.</summary>
        internal bool placeholder;
        /// <summary>A prefab child that a view lists: its scripts (the program's, TextMesh Pro's) are the ones the view names.</summary>
        internal bool viewed;
        /// <summary>A prefab asset (from Resources.Load): not part of the scene.</summary>
        internal bool asset;
        internal bool dontDestroy;
        private Transform transformComponent;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool placeholder, bool asset)
        {
            this.name = name;
            this.placeholder = placeholder;
            this.asset = asset;
            // Every object gets a RectTransform here, while a new GameObject in Unity gets a plain
            // Transform.
            transformComponent = new RectTransform();
            transformComponent.gameObjectRef = this;
            components.Add(transformComponent);
            if (!asset) Engine.Register(this);
        }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || asset) return false;
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.gameObjectRef.activeSelfFlag) return false;
                }
                return true;
            }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            List<Behaviour> before = Engine.ActiveBehaviours(this);
            activeSelfFlag = value;
            Engine.ApplyActivation(this, before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transformComponent;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            components.Add(c);
            if (placeholder) { Engine.FillSerializedFields(c); c.FillPlaceholder(); }
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            // In Unity, GetComponent never adds a component: with no match it gives null.
            if (!placeholder || !CanAdd(type) || (viewed && !(type.Namespace ?? "").StartsWith("UnityEngine"))) return null;
            // As in Unity, an object holds one Graphic: a second one is not added.
            if (typeof(UI.Graphic).IsAssignableFrom(type) && components.Any(c => c is UI.Graphic && !c.destroyed)) return null;
            return AddComponent(type);
        }

        internal static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters;
        }

        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        /// <summary>
        /// On a placeholder whose subtree holds none (inactive ones included), a child named after
        /// the type is made holding it, as a prefab keeps such a part on a child of its own.
        /// </summary>
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component found = FindInChildren(type, includeInactive);
            if (found != null || !placeholder || !CanAdd(type) || FindInChildren(type, true) != null) return found;
            return Engine.NewPlaceholder(type.Name, transformComponent).AddComponent(type);
        }

        private Component FindInChildren(Type type, bool includeInactive)
        {
            return Engine.SelfAndDescendants(this, includeInactive).SelectMany(g => g.components)
                .FirstOrDefault(x => type.IsInstanceOfType(x) && !x.destroyed);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Engine.SelfAndDescendants(this, includeInactive)
                .SelectMany(g => g.components).Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> result) { GetComponentsInChildren(false, result); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            result.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, unlike Unity's GetComponentInParent without
            // includeInactive, which skips components on inactive objects.
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                T c = t.gameObjectRef.components.OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name) { return Engine.FindActive(name); }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef != null ? gameObjectRef.transform : null; } }
        public override string name
        {
            get { return gameObjectRef != null ? gameObjectRef.name : base.name; }
            set { if (gameObjectRef != null) gameObjectRef.name = value; else base.name = value; }
        }

        /// <summary>An engine component added to a placeholder fills the references a prefab would have set.</summary>
        internal virtual void FillPlaceholder() { }

        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(List<T> result) { gameObjectRef.GetComponentsInChildren(false, result); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                bool wasActive = isActiveAndEnabled;
                enabledFlag = value;
                Engine.EnabledChanged(this, wasActive);
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && gameObjectRef != null && gameObjectRef.activeInHierarchy && !destroyed; } }
    }
}
