// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour, with the script
// lifecycle (called by reflection on the script's own methods, private and inherited ones too) and
// coroutines. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject
        {
            get { return gameObjectField; }
        }

        public Transform transform
        {
            get { return gameObjectField == null ? null : gameObjectField.transform; }
        }

        public bool CompareTag(string tag)
        {
            return gameObjectField.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObjectField.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObjectField.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectField.GetComponentInChildren<T>(false);
        }

        public Component GetComponentInChildren(Type type)
        {
            return gameObjectField.GetComponentInChildren(type, false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObjectField.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectField.GetComponentInParent<T>(false);
        }
    }

    public class Behaviour : Component
    {
        internal static int enableCount;
        internal bool enabledField = true;

        /// <summary>Host: rises with each OnEnable of a script, so the host can tell the most recently
        /// activated one (0: never enabled).</summary>
        public int enableOrder { get; internal set; }

        /// <summary>Turning a script on or off while its object is active calls OnEnable / OnDisable.
        /// Its coroutines go on either way.</summary>
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                    return;
                enabledField = value;
                // Only scripts react to the change here: for any other behaviour, such as
                // AudioSource, the flag is just stored, so a playing AudioSource keeps isPlaying
                // true after it is disabled, whereas in Unity disabling an AudioSource stops its
                // sound.
                MonoBehaviour m = this as MonoBehaviour;
                if (m != null)
                    m.Refresh();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

        internal bool awake;
        internal bool enableCalled;
        internal bool started;
        internal bool deferredQueued;
        private Action updateCall;
        private bool callsResolved;

        // ---- coroutines

        /// <summary>Runs the routine up to its first yield at once; then the frame loop goes on with it.
        /// Null (and a message) when the object is inactive, as in the engine.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutineInternal(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Starts the IEnumerator method of that name (any visibility); StopCoroutine(name)
        /// stops it.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!IsLiveActive())
            {
                ReportInactive();
                return null;
            }
            IEnumerator routine = (IEnumerator)InvokeRethrow(m, value);
            return StartCoroutineInternal(routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null)
                return;
            foreach (Coroutine c in Engine.coroutines.ToArray())
            {
                if (ReferenceEquals(c.owner, this) && c.routine == routine)
                    Engine.Stop(c);
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines.ToArray())
            {
                if (ReferenceEquals(c.owner, this) && c.methodName == methodName)
                    Engine.Stop(c);
            }
        }

        internal Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (!IsLiveActive())
            {
                ReportInactive();
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        private void ReportInactive()
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
        }

        // ---- lifecycle (engine side)

        internal bool IsLiveActive()
        {
            return !destroyed && gameObjectField != null && gameObjectField.activeInHierarchy && !gameObjectField.IsAsset;
        }

        internal bool CanRun()
        {
            return awake && enabledField && IsLiveActive();
        }

        /// <summary>Brings the script in line with its activity: Awake on first activation, OnEnable /
        /// OnDisable on each change, coroutines stopped when the object goes inactive.</summary>
        internal void Refresh()
        {
            if (destroyed)
                return;
            bool active = IsLiveActive();
            if (active && (!awake || (enabledField && !enableCalled)))
            {
                if (Engine.Defer(this))
                    return;
                if (!awake)
                {
                    awake = true;
                    CallMessage("Awake", null);
                }
                if (enabledField && !enableCalled && IsLiveActive())
                {
                    enableCalled = true;
                    enableOrder = ++enableCount;
                    CallMessage("OnEnable", null);
                }
                active = IsLiveActive();
            }
            if (enableCalled && (!active || !enabledField))
            {
                enableCalled = false;
                CallMessage("OnDisable", null);
            }
            if (!active)
                Engine.StopAll(this);
        }

        internal void CallStart()
        {
            IEnumerator routine = CallMessage("Start", null) as IEnumerator;
            if (routine != null && IsLiveActive())
                StartCoroutineInternal(routine, "Start");
        }

        internal void CallUpdate()
        {
            ResolveCalls();
            if (updateCall == null)
                return;
            try
            {
                updateCall();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
        }

        private void ResolveCalls()
        {
            if (callsResolved)
                return;
            callsResolved = true;
            updateCall = MakeCall("Update");
        }

        private Action MakeCall(string methodName)
        {
            MethodInfo m = FindMethod(GetType(), methodName, null);
            if (m == null || m.GetParameters().Length != 0)
                return null;
            if (m.ReturnType == typeof(void))
                return (Action)Delegate.CreateDelegate(typeof(Action), this, m);
            return delegate { m.Invoke(this, null); };
        }

        /// <summary>A lifecycle call: the exception, if any, is logged, as the engine does.</summary>
        internal object CallMessage(string methodName, object arg)
        {
            MethodInfo m = FindMethod(GetType(), methodName, arg);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(this, Arguments(m, arg));
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                return null;
            }
        }

        /// <summary>SendMessage: the exception, if any, goes to the sender.</summary>
        internal bool SendMessageTo(string methodName, object arg)
        {
            MethodInfo m = FindMethod(GetType(), methodName, arg);
            if (m == null)
                return false;
            InvokeRethrow(m, arg);
            return true;
        }

        private object InvokeRethrow(MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(this, Arguments(m, arg));
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static object[] Arguments(MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0)
                return null;
            if (arg == null && ps[0].ParameterType.IsValueType)
                arg = Activator.CreateInstance(ps[0].ParameterType);
            return new object[] { arg };
        }

        /// <summary>The most derived method of that name with no parameter or one that takes arg.</summary>
        private static MethodInfo FindMethod(Type type, string methodName, object arg)
        {
            MethodInfo[] candidates;
            string key = type.AssemblyQualifiedName + "|" + methodName;
            lock (methodCache)
            {
                if (!methodCache.TryGetValue(key, out candidates))
                {
                    candidates = new MethodInfo[0];
                    for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        List<MethodInfo> found = new List<MethodInfo>();
                        foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (mi.Name == methodName && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1)
                                found.Add(mi);
                        }
                        if (found.Count > 0)
                        {
                            candidates = found.ToArray();
                            break;
                        }
                    }
                    methodCache[key] = candidates;
                }
            }
            MethodInfo none = null;
            MethodInfo one = null;
            foreach (MethodInfo mi in candidates)
            {
                ParameterInfo[] ps = mi.GetParameters();
                if (ps.Length == 0)
                    none = mi;
                else if (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))
                    one = one ?? mi;
            }
            if (arg != null)
                return one ?? none;
            return none ?? one;
        }
    }
}
