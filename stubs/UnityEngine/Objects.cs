// Stand-in for UnityEngine's object model: Object (Instantiate clones a hierarchy and remaps inner
// references, Destroy), GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;
        public virtual string name { get => objName; set => objName = value; }

        // Unity-like: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Clones keep the original's world position/rotation; with a parent they keep its local values.
        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null, null, true);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, position, rotation, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, null, false);

        static T Clone<T>(T original, Transform parent, Vector3? pos, Quaternion? rot, bool keepWorld) where T : Object
        {
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root is null)
            {
                // Objects outside a GameObject hierarchy, such as a ScriptableObject, get only a
                // shallow copy here, so their arrays, lists and nested [Serializable] objects stay
                // shared with the original. Unity instead gives the clone its own copies of those
                // serialized values.
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            if (keepWorld) { pos = root.transform.position; rot = root.transform.rotation; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject rootClone = CloneTree(root.transform, map, pairs).gameObject;
            rootClone.name = root.name + "(Clone)";
            foreach (var (o, c) in pairs) CopySerialized(o, c, map, 0);
            var rt = rootClone.transform;
            rt.SetParent(parent, false);
            if (pos.HasValue) rt.position = pos.Value;
            if (rot.HasValue) rt.rotation = rot.Value;
            return (T)map[original];
        }

        static Transform CloneTree(Transform src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.gameObject.name, src is RectTransform);
            go.activeSelf = src.gameObject.activeSelf;
            var t = go.transform;
            map[src.gameObject] = go; map[src] = t;
            t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale;
            foreach (var c in src.gameObject.components.Skip(1))
            {
                var cc = go.AddComponent(c.GetType());
                map[c] = cc; pairs.Add((c, cc));
            }
            foreach (var child in src.children) CloneTree(child, map, pairs).SetParent(t, false);
            return t;
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        static void CopySerialized(object src, object dst, Dictionary<object, object> map, int depth)
        {
            // The walk stops before Behaviour for MonoBehaviour subclasses, so a clone's enabled
            // flag is never copied and stays true. Unity keeps the original's enabled state.
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(dst, Remap(f.GetValue(src), map, depth));
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            var type = v.GetType();
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                if (!type.GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(Remap(e, map, depth));
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(v is Object) && type.Assembly != typeof(object).Assembly && depth < 10)
            {
                var copy = Activator.CreateInstance(type, true);
                CopySerialized(v, copy, map, depth + 1);
                return copy;
            }
            // Dictionaries, classes without [Serializable] and classes nested beyond depth 10 end
            // up as the same reference in the clone. Unity does not serialize such fields, so its
            // clone keeps whatever its own field initializer sets.
            return v;
        }

        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once and no OnDisable is sent. Unity delays Destroy to
            // the end of the frame and sends OnDisable first. A Transform passed here is simply
            // marked destroyed, whereas Unity refuses to destroy a Transform and logs an error.
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform.SetParent(null, false);
                DestroyTree(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour mb) Engine.Call(mb, "OnDestroy");
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            Engine.objects.Remove(go);
            foreach (var c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) Engine.Call(mb, "OnDestroy");
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            // No Awake or OnEnable is called within AddComponent, unlike Unity, which calls them
            // before returning.
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(transform, includeInactive, result);
            return result.ToArray();
        }

        // Depth-first, the object itself first. Without includeInactive, inactive children (and their
        // subtrees) are skipped; the object it is called on is searched even when inactive.
        static void Collect<T>(Transform t, bool includeInactive, List<T> result)
        {
            foreach (var c in t.gameObject.components) if (c is T x) result.Add(x);
            foreach (var child in t.children)
                if (includeInactive || child.gameObject.activeSelf) Collect(child, includeInactive, result);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        // Calls the method by name (private too) on every component; skipped on inactive objects, as Unity does.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray()) Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs synchronously up to the first yield; Engine.Step resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            if (!co.done) Engine.coroutines.Add(co);
            return co;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Only the constructor runs, whereas Unity's CreateInstance also calls Awake and OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
