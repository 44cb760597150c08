// Stand-in for Zenject's DiContainer: bindings (To, AsSingle, BindInstance, BindFactory with
// FromComponentInNewPrefab, FromNewComponentOnNewGameObject().UnderTransformGroup), DeclareSignal,
// Resolve/ResolveAll, Instantiate with extra args, constructor and [Inject] field injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }

    // One binding; every fluent call returns the same binder.
    public class Binder
    {
        internal Type Contract, Concrete;
        internal bool Single, Inject = true;
        internal Func<object> Make;   // custom creation (instance, factory, new component); null = constructor
        internal string Group;
        internal bool NewGameObject;
        internal Object Prefab;       // for factories: FromComponentInNewPrefab

        public Binder To<U>() { Concrete = typeof(U); return this; }
        public Binder AsSingle() { Single = true; return this; }
        public Binder FromNewComponentOnNewGameObject() { NewGameObject = true; return this; }
        public Binder UnderTransformGroup(string group) { Group = group; return this; }
        public Binder FromComponentInNewPrefab(Object prefab) { Prefab = prefab; return this; }
    }

    public class DiContainer
    {
        readonly List<Binder> bindings = new List<Binder>();
        readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();  // AsSingle: one per concrete type
        readonly HashSet<Type> constructing = new HashSet<Type>();

        Binder Add(Type contract)
        {
            var b = new Binder { Contract = contract, Concrete = contract };
            bindings.Add(b);
            return b;
        }

        public Binder Bind<T>() { return Add(typeof(T)); }

        public Binder BindInstance<T>(T instance)
        {
            // The contract is the instance's runtime type, not T. Resolving by a base class or
            // interface T therefore fails here, while Zenject's BindInstance<T> binds to T.
            Type type = instance == null ? typeof(T) : instance.GetType();
            var b = Add(type);
            b.Make = () => instance;
            b.Inject = false;
            return b;
        }

        // Create() on TFactory builds a new T each call: through the container, or from the prefab.
        public Binder BindFactory<T, TFactory>() where TFactory : Factory<T>
        {
            var b = Add(typeof(TFactory));
            b.Single = true;
            b.Make = () =>
            {
                var f = (TFactory)Construct(typeof(TFactory), new List<object>());
                f.Creator = () => b.Prefab == null ? Instantiate(typeof(T)) : InstantiatePrefabComponent(typeof(T), b.Prefab);
                return f;
            };
            return b;
        }

        public Binder DeclareSignal<T>() { return Bind<T>().AsSingle(); }

        public T Resolve<T>() { return (T)Resolve(typeof(T)); }

        public object Resolve(Type type)
        {
            if (type == typeof(DiContainer)) return this;
            var found = bindings.Where(b => b.Contract == type).ToList();
            if (found.Count == 0) throw new ZenjectException("Unable to resolve type " + type.FullName);
            if (found.Count > 1) throw new ZenjectException("Found multiple matches when only one was expected for type " + type.FullName);
            return Get(found[0]);
        }

        public List<T> ResolveAll<T>()
        {
            var list = new List<T>();
            foreach (var b in bindings.Where(b => b.Contract == typeof(T)).ToList())
            {
                var o = (T)Get(b);
                if (!list.Any(x => ReferenceEquals(x, o))) list.Add(o);
            }
            return list;
        }

        public bool HasBinding(Type type)
        {
            return type == typeof(DiContainer) || bindings.Any(b => b.Contract == type);
        }

        public T Instantiate<T>(params object[] extraArgs)
        {
            return (T)Instantiate(typeof(T), extraArgs);
        }

        public object Instantiate(Type type, params object[] extraArgs)
        {
            var extras = new List<object>(extraArgs ?? new object[0]);
            var o = Construct(type, extras);
            InjectFields(o, extras);
            return o;
        }

        // Injects the [Inject] fields (private ones and base classes' too) of an existing object.
        public void Inject(object obj) { InjectFields(obj, new List<object>()); }

        object Get(Binder b)
        {
            object o;
            if (b.Single && singles.TryGetValue(b.Concrete, out o)) return o;
            if (b.Make != null) o = b.Make();
            else if (b.NewGameObject) o = NewComponent(b.Concrete, b.Group);
            else o = Construct(b.Concrete, new List<object>());
            // cache before field injection, so fields may form cycles
            if (b.Single) singles[b.Concrete] = o;
            if (b.Inject) InjectFields(o, new List<object>());
            return o;
        }

        object Construct(Type type, List<object> extras)
        {
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null) return Activator.CreateInstance(type);
            if (!constructing.Add(type))
                throw new ZenjectException("Circular dependency through constructors of " + type.FullName);
            try
            {
                var args = ctor.GetParameters().Select(p => Value(p.ParameterType, p, extras, type)).ToArray();
                return ctor.Invoke(args);
            }
            finally { constructing.Remove(type); }
        }

        // Extra args by type first (each used once), then the container, then the parameter's default.
        object Value(Type type, ParameterInfo p, List<object> extras, Type owner)
        {
            int i = extras.FindIndex(a => a != null && type.IsInstanceOfType(a));
            if (i >= 0)
            {
                var a = extras[i];
                extras.RemoveAt(i);
                return a;
            }
            if (HasBinding(type)) return Resolve(type);
            if (p != null && p.IsOptional)
                return p.HasDefaultValue && p.DefaultValue != null ? p.DefaultValue
                    : (type.IsValueType ? Activator.CreateInstance(type) : null);
            throw new ZenjectException("Unable to resolve type " + type.FullName + " while building " + owner.FullName);
        }

        /// <summary>
        /// Only fields are filled. Zenject also fills [Inject] properties and calls [Inject]
        /// methods, which this stub leaves alone.
        /// </summary>
        void InjectFields(object obj, List<object> extras)
        {
            for (var t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsDefined(typeof(InjectAttribute), false))
                        f.SetValue(obj, Value(f.FieldType, null, extras, t));
        }

        // FromNewComponentOnNewGameObject: a GameObject named after the type under a root group object.
        object NewComponent(Type type, string group)
        {
            var go = new GameObject(type.Name);
            if (group != null)
            {
                var root = Engine.Objects.FirstOrDefault(o => o != null && o.name == group && o.transform.parent == null)
                    ?? new GameObject(group);
                go.transform.SetParent(root.transform);
            }
            return go.AddComponent(type);
        }

        // FromComponentInNewPrefab: clone the prefab, inject the component, then activate the clone.
        object InstantiatePrefabComponent(Type type, Object prefab)
        {
            var clone = Object.Instantiate(prefab);
            var go = clone as GameObject ?? ((Component)clone).gameObject;
            var c = go.GetComponent(type);
            if (c == null) throw new ZenjectException("Prefab " + prefab.name + " has no " + type.Name);
            // Only the requested component is injected and the clone is always activated. Zenject
            // injects every MonoBehaviour in the new prefab instance and restores the prefab's own
            // active state.
            InjectFields(c, new List<object>());
            go.SetActive(true);
            return c;
        }
    }
}
