// Stand-in for the Unity engine (not the engine): scripts, coroutines, Invoke and the frame loop that a host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs the routine at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.MoveNext();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Engine.coroutines)
                if (coroutine.owner == this)
                    coroutine.done = true;
        }

        // Calls the method by name after the given scaled time.
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Coroutine(this, null) { methodName = methodName, resumeAt = Engine.time + time });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal string methodName;
        internal double resumeAt;
        internal int resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// Only the owner's existence is checked, so coroutines go on while its object is inactive,
        /// unlike Unity, which stops them when the object is deactivated.
        /// </summary>
        internal bool Due { get { return !done && owner && Engine.frame >= resumeFrame && Engine.time >= resumeAt - 1e-6; } }

        internal void MoveNext()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            resumeFrame = Engine.frame + 1;
            // Every yield but WaitForSeconds, a yielded Coroutine included, resumes in the next
            // frame; Unity waits for a yielded Coroutine to finish.
            resumeAt = routine.Current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
        }
    }

    /// <summary>
    /// The host's entry, not engine API: runs frames at a fixed step, releases keys and clears the scene.
    /// </summary>
    public static class Engine
    {
        public const float StepSeconds = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Coroutine> invokes = new List<Coroutine>();
        private static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly HashSet<KeyCode> released = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        internal static int frame;
        internal static double time;
        internal static string sceneName = "";
        private static bool loadingScene;

        // In a frame: Awake, Start, Update, due coroutines and Invokes, then destroys.
        public static void Frame()
        {
            frame++;
            keysUp.Clear();
            keysUp.UnionWith(released);
            released.Clear();
            Time.deltaTime = StepSeconds * Time.timeScale;
            time += Time.deltaTime;
            // Only Awake, Start, Update and Invoke targets are called; OnEnable, OnDisable,
            // LateUpdate and FixedUpdate, which Unity calls, never run.
            MonoBehaviour[] behaviours = objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            // Awake waits for the next frame here, while Unity calls it inside AddComponent on an
            // active object, so fields set just after AddComponent are already in place.
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                    Awake(behaviour);
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour && behaviour.isActiveAndEnabled && !behaviour.started)
                {
                    Awake(behaviour);
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour && behaviour.isActiveAndEnabled && behaviour.started)
                    Call(behaviour, "Update", null);
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (coroutine.Due)
                    coroutine.MoveNext();
            coroutines.RemoveAll(c => c.done || !c.owner);
            foreach (Coroutine invoke in invokes.ToArray())
                if (invoke.Due)
                {
                    invoke.done = true;
                    Call(invoke.owner, invoke.methodName, null);
                }
            invokes.RemoveAll(c => c.done || !c.owner);
            foreach (var pending in destroys.ToArray())
                if (time >= pending.at - 1e-6)
                {
                    destroys.Remove(pending);
                    DestroyNow(pending.obj);
                }
            if (loadingScene)
                Clear(sceneName);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / StepSeconds); i > 0; i--)
                Frame();
        }

        // The key reads as released (Input.GetKeyUp) in the next frame.
        public static void ReleaseKey(KeyCode key)
        {
            released.Add(key);
        }

        // Destroys every object and starts the clock again with the named scene active.
        public static void Clear(string scene)
        {
            foreach (GameObject obj in objects.ToArray())
                DestroyNow(obj);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            released.Clear();
            keysUp.Clear();
            frame = 0;
            time = 0;
            // This goes back to 1, unlike Unity, where timeScale survives a scene load.
            Time.timeScale = 1f;
            sceneName = scene;
            loadingScene = false;
        }

        internal static void LoadScene(string scene)
        {
            sceneName = scene;
            loadingScene = true;
        }

        internal static bool KeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj)
                destroys.Add((obj, time + t));
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform.children.ToArray())
                DestroyNow(child.gameObject);
            foreach (Component part in gameObject.components)
                part.destroyed = true;
            gameObject.transform.SetParent(null);
            objects.Remove(gameObject);
        }

        private static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken)
                return;
            behaviour.awoken = true;
            Call(behaviour, "Awake", null);
        }

        // Calls the method by name, with the value where it takes one; a script without it is skipped.
        internal static void Call(MonoBehaviour target, string methodName, object value)
        {
            int arguments = value == null ? 0 : 1;
            var key = (target.GetType(), methodName, arguments);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = target.GetType(); type != null && method == null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == arguments);
                methods[key] = method;
            }
            try
            {
                method?.Invoke(target, arguments == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
