// Stand-in for Unity's engine (UnityEngine): Object, GameObject, Component, Behaviour and
// MonoBehaviour. Not the engine: only the members the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object, GameObject, Component and the script classes keep their state in internal flags that
    /// Engine reads and drives. Instantiate copies a hierarchy through Cloner and then lets
    /// Engine.Sync send the messages.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        /// <summary>
        /// The delay t is ignored, so the object is destroyed at the end of the current frame,
        /// unlike Unity, which waits t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) { Engine.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            // The root of a child object's hierarchy is kept, unlike Unity, which keeps only root
            // objects and warns for others.
            go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        /// <summary>Clones the whole hierarchy of original, pointing references into it at the clone.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.building++;
            GameObject clone = Cloner.CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            clone.transform.SetParent(parent, false);
            Cloner.CopyFields(map);
            Engine.building--;
            Engine.Sync(clone);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool kept, asset;
        internal bool active = true;

        public string tag = "Untagged";

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            this.asset = Engine.assetDepth > 0;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Attach(rect ? new RectTransform() : new Transform());
            if (!asset)
            {
                Engine.roots.Add(this);
            }
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform))
                {
                    AddComponent(t);
                }
            }
        }

        /// <summary>An empty object for Instantiate to fill.</summary>
        internal GameObject() { }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Sync(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                transform = t;
            }
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            Engine.Sync(this);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return (T)(object)components.Find(c => c is T && !c.destroyed); }

        public T[] GetComponents<T>() { return components.FindAll(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>Depth first, this object first, as Unity orders them.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (t.gameObject.activeInHierarchy && c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        /// <summary>Calls the method of that name on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // Nothing is logged when no script has the method, unlike Unity, whose default options
            // log an error for a missing receiver.
            foreach (Component c in components.ToArray())
            {
                Engine.Call(c, methodName, value);
            }
        }

        /// <summary>The active object at that name or path from a root.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new[] { '/' }, 2);
            foreach (GameObject root in Engine.roots.ToArray())
            {
                // Only root objects are matched by name, unlike Unity, which finds an active
                // object of that name at any depth when the name has no slash.
                if (root.name == parts[0] && root.activeInHierarchy)
                {
                    Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                    return t != null ? t.gameObject : null;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken, running, started;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }

        public Transform transform { get { return owner.transform; } }

        public override string name { get { return owner.name; } set { owner.name = value; } }

        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public bool CompareTag(string t) { return owner.tag == t; }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; Engine.Sync(gameObject); }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            // The routine starts even on an inactive object and is dropped at the next frame,
            // unlike Unity, which logs an error and does not start it.
            Engine.Step(co);
            if (!co.done)
            {
                Engine.coroutines.Add(co);
            }
            return co;
        }
    }

    /// <summary>Copies a hierarchy the way Instantiate does: serialized fields, references remapped.</summary>
    static class Cloner
    {
        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject() { name = source.name, tag = source.tag };
            go.active = source.activeSelf;
            map[source] = go;
            foreach (Component c in source.components)
            {
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            Engine.roots.Add(go);
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map)
            {
                if (pair.Key is GameObject)
                {
                    continue;
                }
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool engineField = t.Assembly == typeof(Object).Assembly;
                        if (f.IsDefined(typeof(NonSerializedAttribute)) || !(engineField || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        {
                            continue;
                        }
                        object value = f.GetValue(pair.Key);
                        if (Copy(value, map, f.GetValue(pair.Value), out object copy))
                        {
                            f.SetValue(pair.Value, copy);
                        }
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
        }

        static bool Copy(object value, Dictionary<Object, Object> map, object target, out object copy)
        {
            copy = value;
            if (value == null || value is string || value is Object || value.GetType().IsValueType)
            {
                copy = Remap(value, map);
                return true;
            }
            if (value is Array array)
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++)
                {
                    result.SetValue(Remap(result.GetValue(i), map), i);
                }
                copy = result;
                return true;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(Remap(item, map));
                }
                copy = result;
                return true;
            }
            if (value is Events.UnityEventBase e && target is Events.UnityEventBase clone)
            {
                foreach (var call in e.persistent)
                {
                    clone.persistent.Add(new Events.UnityEventBase.PersistentCall { target = (Object)Remap(call.target, map), method = call.method, argument = call.argument });
                }
            }
            // Any other reference, such as an instance of a serializable class, is not copied, so
            // the clone keeps the value its own creation gave, unlike Unity, which copies such
            // fields. The arrays and lists above also share their element instances with the
            // original.
            return false;
        }
    }
}
