// Stand-in for the Unity engine (UnityEngine): the host side of the stand-in, which plays the engine's
// frame loop (lifecycle calls, coroutines). Not the real engine.
//
// Lifecycle: a script gets Awake and OnEnable when it is added to an active live object (or when its
// object is first activated), except while a scene builder runs (SceneManager.LoadScene), while
// Instantiate copies a hierarchy, or inside Engine.Build: then they wait until that returns, so the
// fields are set first, as in the engine. Exceptions in lifecycle calls, coroutines and frame
// callbacks are logged (Debug.LogException) and kept in Engine.caughtExceptions; the frame goes on.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop that the host drives. One RunFrame is one engine frame; Reset clears all state
    /// for tests.
    /// </summary>
    public static class Engine
    {
        /// <summary>Raised once per frame after Update and the coroutines (scaled time already set).</summary>
        public static event Action frameUpdate;

        /// <summary>Raised by Reset so that other stand-ins clear their static state.</summary>
        public static event Action reset;

        /// <summary>Set by Application.Quit; the host ends.</summary>
        public static bool quitRequested;

        /// <summary>Exceptions thrown by lifecycle calls, coroutines and frame callbacks. As in the
        /// engine they are logged and the frame goes on; tests may look here.</summary>
        public static readonly List<Exception> caughtExceptions = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        private static int deferDepth;

        internal static bool inFrame;
        internal static bool endOfFramePhase;

        /// <summary>Runs one frame of the given length in unscaled seconds.</summary>
        public static void RunFrame(float seconds)
        {
            if (seconds < 0f)
                seconds = 0f;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.timeD += Time.deltaTime;
            Time.unscaledTimeD += seconds;
            Time.frameCount++;
            inFrame = true;
            endOfFramePhase = false;
            try
            {
                MonoBehaviour[] snapshot = scripts.ToArray();
                foreach (MonoBehaviour b in snapshot)
                {
                    if (!b.started && b.CanRun())
                    {
                        b.started = true;
                        b.CallStart();
                    }
                }
                foreach (MonoBehaviour b in snapshot)
                {
                    if (b.started && b.CanRun())
                        b.CallUpdate();
                }
                ResumeCoroutines(false);
                RaiseFrameUpdate();
                SceneManager.ProgressLoads();
                endOfFramePhase = true;
                ResumeCoroutines(true);
            }
            finally
            {
                inFrame = false;
                endOfFramePhase = false;
                Input.EndFrame();
                Compact();
            }
        }

        /// <summary>Destroys every live object at once (no callbacks), clears every registry and
        /// static state of the stand-in, and raises reset.</summary>
        public static void Reset()
        {
            foreach (Coroutine c in coroutines)
                c.finished = true;
            coroutines.Clear();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && !go.IsAsset)
                    go.MarkDestroyedSilently();
            }
            objects.Clear();
            components.Clear();
            scripts.Clear();
            deferred.Clear();
            deferDepth = 0;
            inFrame = false;
            endOfFramePhase = false;
            SceneManager.ResetState();
            Resources.ResetState();
            Time.ResetState();
            Input.ResetState();
            PlayerPrefs.DropCache();
            Application.targetFrameRate = -1;
            quitRequested = false;
            caughtExceptions.Clear();
            if (reset != null)
                reset();
        }

        /// <summary>Sends OnApplicationPause(paused) to live behaviours.</summary>
        public static void SetApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in scripts.ToArray())
            {
                if (b.awake && b.IsLiveActive())
                    b.CallMessage("OnApplicationPause", paused);
            }
        }

        /// <summary>Runs build with Awake / OnEnable of the objects it makes held back until it returns
        /// (as during a scene load), so their fields can be set first.</summary>
        public static void Build(Action build)
        {
            BeginDefer();
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
        }

        internal static void SendApplicationQuit()
        {
            foreach (MonoBehaviour b in scripts.ToArray())
            {
                if (b.awake && b.IsLiveActive())
                    b.CallMessage("OnApplicationQuit", null);
            }
        }

        /// <summary>Host: every component of that type on a live (scene, not asset) object, active or not,
        /// in creation order.</summary>
        public static List<Component> FindAll(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in LiveComponents<Component>())
            {
                if (type.IsInstanceOfType(c))
                    list.Add(c);
            }
            return list;
        }

        /// <summary>Every component of type T on a live (scene, not asset) object, active or not, not
        /// destroyed.</summary>
        internal static IEnumerable<T> LiveComponents<T>() where T : Component
        {
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (c.destroyed)
                    continue;
                T t = c as T;
                if (t != null && !c.gameObject.IsAsset)
                    yield return t;
            }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            if (caughtExceptions.Count >= 1000)
                caughtExceptions.RemoveAt(0);
            caughtExceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- lifecycle deferral: while a scene is built or an object is instantiated, Awake and
        // OnEnable wait until the whole thing exists and its fields are set.

        internal static void BeginDefer()
        {
            deferDepth++;
        }

        internal static void EndDefer()
        {
            if (deferDepth > 0)
                deferDepth--;
            if (deferDepth > 0)
                return;
            MonoBehaviour[] list = deferred.ToArray();
            deferred.Clear();
            foreach (MonoBehaviour b in list)
            {
                b.deferredQueued = false;
                b.Refresh();
            }
        }

        internal static bool Defer(MonoBehaviour b)
        {
            if (deferDepth == 0)
                return false;
            if (!b.deferredQueued)
            {
                b.deferredQueued = true;
                deferred.Add(b);
            }
            return true;
        }

        // ---- destruction

        /// <summary>Destroys the live root objects that DontDestroyOnLoad does not keep (scene unload).</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.IsAsset && !go.dontDestroyOnLoad)
                    Object.DestroyNow(go);
            }
        }

        private static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            scripts.RemoveAll(s => s.destroyed);
            coroutines.RemoveAll(c => c.finished);
        }

        private static void RaiseFrameUpdate()
        {
            Action handlers = frameUpdate;
            if (handlers == null)
                return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    ((Action)d)();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        // ---- coroutines

        internal static void Step(Coroutine c)
        {
            while (!c.finished)
            {
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    more = false;
                }
                if (c.finished)
                    return;
                if (!more)
                {
                    c.finished = true;
                    return;
                }
                if (SetWait(c, c.routine.Current))
                    return;
            }
        }

        /// <summary>Sets what the coroutine waits for; false when that is already over, so it goes on.</summary>
        private static bool SetWait(Coroutine c, object y)
        {
            c.waitObject = y;
            c.resumeFrame = Time.frameCount + 1;
            if (y == null)
            {
                c.wait = Coroutine.Wait.Frame;
                return true;
            }
            WaitForSeconds ws = y as WaitForSeconds;
            if (ws != null)
            {
                c.wait = Coroutine.Wait.Seconds;
                c.until = Time.timeD + ws.seconds;
                return true;
            }
            if (y is WaitForEndOfFrame)
            {
                c.wait = Coroutine.Wait.EndOfFrame;
                c.resumeFrame = inFrame && !endOfFramePhase ? Time.frameCount : Time.frameCount + 1;
                return true;
            }
            CustomYieldInstruction custom = y as CustomYieldInstruction;
            if (custom != null)
            {
                bool keep;
                try
                {
                    keep = custom.keepWaiting;
                }
                catch (Exception e)
                {
                    LogException(e);
                    c.finished = true;
                    return true;
                }
                if (!keep)
                    return false;
                c.wait = Coroutine.Wait.Custom;
                return true;
            }
            c.wait = Coroutine.Wait.Frame;
            return true;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            Coroutine[] snapshot = coroutines.ToArray();
            foreach (Coroutine c in snapshot)
            {
                if (c.finished)
                    continue;
                bool ready = false;
                if (endOfFrame)
                {
                    ready = c.wait == Coroutine.Wait.EndOfFrame && c.resumeFrame <= Time.frameCount;
                }
                else
                {
                    switch (c.wait)
                    {
                        case Coroutine.Wait.Frame:
                            ready = c.resumeFrame <= Time.frameCount;
                            break;
                        case Coroutine.Wait.Seconds:
                            ready = c.resumeFrame <= Time.frameCount && Time.timeD >= c.until - 1e-6;
                            break;
                        case Coroutine.Wait.Custom:
                            try
                            {
                                ready = !((CustomYieldInstruction)c.waitObject).keepWaiting;
                            }
                            catch (Exception e)
                            {
                                LogException(e);
                                c.finished = true;
                            }
                            break;
                    }
                }
                if (ready && !c.finished)
                {
                    c.wait = Coroutine.Wait.None;
                    Step(c);
                }
            }
        }

        internal static void Stop(Coroutine c)
        {
            if (c == null || c.finished)
                return;
            c.finished = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner))
                    c.finished = true;
            }
        }
    }
}
