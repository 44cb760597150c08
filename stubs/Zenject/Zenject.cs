// Stand-in for Zenject's small types: InjectAttribute, IInitializable, ITickable, installers,
// Factory<T>, Signal<TDerived> / Signal<TParam, TDerived> and the SceneContext that runs it all.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Method | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute { }

    public interface IInitializable { void Initialize(); }

    public interface ITickable { void Tick(); }

    public class MonoInstaller : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }
        public virtual void InstallBindings() { }
        internal void Install(DiContainer container) { Container = container; InstallBindings(); }
    }

    public class ScriptableObjectInstaller : ScriptableObject
    {
        protected DiContainer Container { get; private set; }
        public virtual void InstallBindings() { }
        internal void Install(DiContainer container) { Container = container; InstallBindings(); }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived> { }

    // Run() installs, resolves, then initializes; Update() ticks; OnDestroy() disposes.
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();
        public DiContainer Container = new DiContainer();

        List<ITickable> tickables;
        List<IDisposable> disposables;

        /// <summary>
        /// Nothing in this stub calls Run by itself, unlike Zenject's SceneContext, which by
        /// default runs itself in Awake; and only ITickable is ticked here, while Zenject also
        /// drives fixed and late ticks.
        /// </summary>
        public void Run()
        {
            foreach (var i in Installers) i.Install(Container);
            foreach (var i in ScriptableObjectInstallers) i.Install(Container);
            var initializables = Container.ResolveAll<IInitializable>();
            tickables = Container.ResolveAll<ITickable>();
            disposables = Container.ResolveAll<IDisposable>();
            foreach (var i in initializables) i.Initialize();
        }

        void Update()
        {
            if (tickables == null) return;
            foreach (var t in tickables) t.Tick();
        }

        void OnDestroy()
        {
            var list = disposables;
            disposables = null;
            tickables = null;
            if (list != null) foreach (var d in list) d.Dispose();
        }
    }

    // Subclassed as `class Factory : Factory<X> { }`; the container gives it its creator.
    public class Factory<T>
    {
        internal Func<object> Creator;

        public virtual T Create()
        {
            if (Creator == null) throw new ZenjectException("Factory<" + typeof(T).Name + "> was not made by a DiContainer");
            return (T)Creator();
        }
    }

    // Listeners run in subscription order; one removed during Fire is skipped if not yet called.
    public abstract class Signal<TDerived> where TDerived : Signal<TDerived>
    {
        readonly List<Action> listeners = new List<Action>();
        public void Listen(Action listener) { listeners.Add(listener); }
        public void Unlisten(Action listener) { listeners.Remove(listener); }
        public void Fire()
        {
            foreach (var l in listeners.ToArray()) if (listeners.Contains(l)) l();
        }
    }

    public abstract class Signal<TParam, TDerived> where TDerived : Signal<TParam, TDerived>
    {
        readonly List<Action<TParam>> listeners = new List<Action<TParam>>();
        public void Listen(Action<TParam> listener) { listeners.Add(listener); }
        public void Unlisten(Action<TParam> listener) { listeners.Remove(listener); }
        public void Fire(TParam p)
        {
            foreach (var l in listeners.ToArray()) if (listeners.Contains(l)) l(p);
        }
    }
}
