// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms,
// behaving as Unity does where the game's scripts rely on it. Unity itself is not rebuilt; the
// frame loop, messages and scenes live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Rebuilds Unity's object model over plain lists: equality treats destroyed objects as null,
    /// game objects hold their components and a transform, transforms form a parent–child tree that
    /// positions walk through, and cloning, destruction, activation, messages and coroutines are
    /// handed to Engine.
    /// </summary>
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Object
    {
        internal bool destroyed;
        internal string objectName = "";

        public string name
        {
            get { return this is Component c && !(c.go is null) ? c.go.objectName : objectName; }
            set { if (this is Component c && !(c.go is null)) c.go.objectName = value; else objectName = value; }
        }

        // As in Unity, a destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// Uses the short type name, as in "Player (GameObject)", unlike Unity, which writes the
        /// full name.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject g) return Engine.Clone(g);
            if (original is Component c) return Engine.Clone(c.gameObject).GetComponent(c.GetType());
            // Only game objects and components can be cloned here, while Unity also clones other
            // objects such as scriptable objects.
            throw new ArgumentException("Instantiate: unsupported object " + original);
        }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target is Component c ? c.gameObject : target as GameObject;
            if (!(g is null)) g.transform.root.gameObject.sceneHandle = Engine.DontDestroyHandle;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.World.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeField = true;
        internal int sceneHandle;
        internal bool isAsset;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            objectName = name;
            Engine.Register(this);
            transform = new Transform();
            Attach(transform);
            foreach (var t in types) AddComponent(t);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeField; } }

        public bool activeInHierarchy
        {
            get { return activeField && !destroyed && (transform.parentField is null || transform.parentField.gameObject.activeInHierarchy); }
        }

        public UnityEngine.SceneManagement.Scene scene
        {
            get { return new UnityEngine.SceneManagement.Scene(transform.root.gameObject.sceneHandle); }
        }

        public void SetActive(bool value)
        {
            if (activeField == value) return;
            bool was = activeInHierarchy;
            activeField = value;
            bool now = activeInHierarchy;
            if (was && !now) Engine.Deactivated(this);
            else if (!was && now) Engine.Activated(this);
        }

        public T GetComponent<T>()
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unlike the generic form, this returns a match even from a destroyed game object, where
        /// Unity throws.
        /// </summary>
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        /// <summary>
        /// Searches inactive game objects too, unlike Unity, whose default skips them.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = GetComponents<T>().ToList();
            foreach (var child in transform.children)
                if (includeInactive || child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var needed in new[] { req.m_Type0, req.m_Type1 })
                    if (needed != null && GetComponent(needed) is null) AddComponent(needed);
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Engine.Added(component);
            return component;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToList()) Engine.Call(c, methodName, value);
        }

        /// <summary>
        /// Matches the name exactly with no path lookup, unlike Unity, which follows a name
        /// containing '/' down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.World.FirstOrDefault(g => g.activeInHierarchy && g.objectName == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.World.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }

        internal object CloneRaw() { return MemberwiseClone(); }
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken, started, onEnableCalled;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (go is null || !go.activeInHierarchy || !awoken) return;
                if (value) Engine.Enable(this); else Engine.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledField && !(go is null) && go.activeInHierarchy; } }

        // Engine-side hooks for built-in components (the animator, audio, physics bodies).
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var routine = Engine.Call(this, methodName, value) as IEnumerator;
            return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => ReferenceEquals(c.root, routine)); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => ReferenceEquals(c, routine)); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (!(parentField is null)) parentField.children.Remove(this);
            parentField = p;
            if (!(p is null)) p.children.Add(this);
            // Only the position is kept, and local scale is not adjusted to the new parent as
            // Unity does.
            if (worldPositionStays) position = world;
        }

        public Transform root { get { return parentField is null ? this : parentField.root; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 lossyScale
        {
            get { return parentField is null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentField is null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField is null ? value : parentField.InverseTransformPoint(value); }
        }

        /// <summary>
        /// Always (0, 0, 1), since this stub has no rotation, unlike Unity, where forward follows
        /// the rotation.
        /// </summary>
        public Vector3 forward { get { return new Vector3(0, 0, 1); } }

        /// <summary>
        /// Maps through position and lossy scale only, with no rotation, unlike Unity.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = p - position, s = lossyScale;
            return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.go.objectName == part);
                if (t is null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    /// <summary>
    /// These attributes drop their arguments, while Unity's keep them in public fields such as
    /// header and tooltip.
    /// </summary>
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class HideInInspector : Attribute { }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class ScriptableObject : Object { }
}
