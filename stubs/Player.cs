// Stand-in for Unity's player loop (not Unity's code). The host hands it a scene builder, since there are no scene
// files, and calls Frame() once a frame: Awake and OnEnable as objects become active, Start before the first Update,
// coroutines and Invoke timers, and scene loads, as Unity documents them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public static Action<string> buildScene;
        public static string activeScene;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        internal static AsyncOperation loading;
        static bool building;

        class Routine { public MonoBehaviour owner; public IEnumerator steps; public int frame; }

        public static bool busy => routines.Count > 0 || invokes.Count > 0 || pendingScene != null;

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            if (pendingScene != null) LoadScene();
            foreach (Behaviour b in behaviours.ToArray())
                if (b.live && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
            foreach (Behaviour b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed) Call(b, "Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.live) routines.Remove(r);
                else if (r.frame < Time.frameCount && !(r.steps.Current is AsyncOperation op && !op.isDone)) Step(r);
            }
            foreach (var call in invokes.ToArray())
                if (call.time <= Time.time)
                {
                    invokes.Remove(call);
                    if (!call.owner.destroyed) Call(call.owner, call.method);
                }
            Input.down = null;
        }

        // Calls Awake (once) and OnEnable on the behaviours that have become active, and marks those that no longer are.
        internal static void Refresh(GameObject go)
        {
            if (building || go.destroyed) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                // Going inactive only clears live in this stub; OnDisable is not called, as Unity
                // would call it.
                if (!(b.enabled && go.activeInHierarchy)) b.live = false;
                else if (!b.live)
                {
                    if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                    if (b.destroyed || !go.activeInHierarchy) continue;
                    b.live = true;
                    Call(b, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps, frame = Time.frameCount };
            routines.Add(r);
            Step(r);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        static void Step(Routine r)
        {
            bool more = false;
            try { more = r.steps.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
            if (!more) routines.Remove(r);
        }

        // Runs a message of a behaviour, private or not; an exception is logged, as Unity does, and the frame goes on.
        static void Call(Component target, string name)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            try { method?.Invoke(target, null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        static void LoadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null && !go.keep && !go.destroyed) go.Remove();
            activeScene = pendingScene;
            pendingScene = null;
            building = true;
            buildScene?.Invoke(activeScene);
            building = false;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null) Refresh(go);
            if (loading != null) loading.isDone = true;
            loading = null;
        }
    }
}
