// Stand-in for Unity's player loop: Engine (frame loop driven by the host), Time, coroutines
// (Coroutine, WaitForSeconds, WaitForEndOfFrame) and Input set by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        public static IReadOnlyList<GameObject> Objects => objects;
        public static event Action<float> Stepped;

        // One frame: Start (once) for every active enabled MonoBehaviour, then Update, Stepped,
        // coroutines, end-of-frame coroutines, then per-frame input is cleared. Objects created
        // during a frame get their Start in the next frame.
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // This loop calls only Start and Update. Unity's player loop also runs FixedUpdate and
            // LateUpdate, which never run here.
            var behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in behaviours)
                if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in behaviours)
                if (mb.started && Live(mb)) Call(mb, "Update");
            Stepped?.Invoke(deltaTime);
            foreach (var co in coroutines.ToList()) co.Resume(false);
            foreach (var co in coroutines.ToList()) co.Resume(true);
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            Input.EndFrame();
            PlayerPrefs.DeleteAll();
            Resources.assets.Clear();
            Screen.SetResolution(960, 640, false);
            Time.deltaTime = 0;
            Time.time = 0;
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        // Invokes a method by name (private or inherited too) with no parameter, or with one when given.
        internal static void Call(object target, string name, object arg = null)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null; t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract));
                methods[(type, name)] = found = list.ToArray();
            }
            var method = found.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)) ?? found.FirstOrDefault();
            if (method == null) return;
            // Any exception from the invoked method is rethrown, with its original stack trace, to
            // whoever called Engine.Step, which ends that frame early. Unity instead logs an
            // exception thrown in Start or Update and carries on with the frame.
            try
            {
                var result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e); // Start() as a coroutine
            }
            catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;      // null (next frame), WaitForSeconds, WaitForEndOfFrame or Coroutine
        int waitFrame;       // frame of the yield
        float waited;        // seconds accumulated since the yield
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            Advance();
        }

        internal void Resume(bool endOfFrame)
        {
            if (done) return;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (endOfFrame != (waitFor is WaitForEndOfFrame)) return;
            if (!endOfFrame)
            {
                if (Engine.frame <= waitFrame) return;
                if (waitFor is WaitForSeconds w && (waited += Time.deltaTime) < w.seconds) return;
                if (waitFor is Coroutine c && !c.done) return;
            }
            Advance();
        }

        void Advance()
        {
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator nested) { stack.Push(nested); continue; }
                if (cur is Coroutine c && c.done) continue;
                waitFor = cur; waitFrame = Engine.frame; waited = 0;
                return;
            }
            done = true;
        }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> down = new HashSet<int>(), up = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetMouseButtonUp(int button) => up.Contains(button);

        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void PressMouse(int button) => down.Add(button);
        public static void ReleaseMouse(int button) => up.Add(button);

        internal static void EndFrame() { keysDown.Clear(); down.Clear(); up.Clear(); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }
}
