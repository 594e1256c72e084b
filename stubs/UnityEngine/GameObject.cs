// Stand-in for the Unity engine (UnityEngine): GameObject, the holder of components, with activation,
// tags, layers, component lookups and messages. Not the real engine.
//
// Transform or RectTransform: an object made with `new GameObject(name, typeof(RectTransform), ...)`
// gets a RectTransform (a UI object), as does one that is given `AddComponent<RectTransform>()`
// later (its Transform is swapped for a RectTransform that keeps the pose, parent and children).
// Every other object gets a plain Transform.
//
// Assets: `GameObject.CreatePrefab(name)` makes an asset root. An object whose root is an asset is an
// asset: it gets no lifecycle calls and is not found by the lookups; Instantiate makes live copies.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAssetRoot;
        internal bool dontDestroyOnLoad;
        internal bool destroying;
        private Transform transformField;
        private string tagField = "Untagged";

        public GameObject() : this("New Game Object", false)
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        /// <summary>typeof(RectTransform) among the types makes this a UI object; the other types are
        /// added as components.</summary>
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
            }
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transformField = rect ? new RectTransform() : new Transform();
            transformField.gameObjectField = this;
            components.Add(transformField);
            Engine.objects.Add(this);
            Engine.components.Add(transformField);
        }

        /// <summary>Host: makes an asset root (a prefab): not in the scene, no lifecycle calls.</summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name, false);
            go.isAssetRoot = true;
            return go;
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || destroying || !activeSelfField)
                    return false;
                Transform p = transformField.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public string tag
        {
            get { return tagField; }
            set { tagField = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any int is stored here, with no range check; Unity takes only layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer { get; set; }

        internal bool IsAsset
        {
            get
            {
                Transform t = transformField;
                while (t.parent != null)
                    t = t.parent;
                return t.gameObject.isAssetRoot;
            }
        }

        public bool CompareTag(string tag)
        {
            return tagField == tag;
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
                return;
            activeSelfField = value;
            RefreshHierarchy();
        }

        /// <summary>The first active live object with the tag; null if none.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object carries gives null here, whether or not it is defined; Unity
            // throws a UnityException when the tag is not defined in its tag list.
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.destroyed && go.tagField == tag && go.activeInHierarchy && !go.IsAsset)
                    return go;
            }
            return null;
        }

        // ---- components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transformField is RectTransform))
                    ConvertToRectTransform();
                return transformField;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type.FullName + " is not a concrete Component type.");
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            c.gameObjectField = this;
            components.Add(c);
            Engine.components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                Engine.scripts.Add(b);
                b.Refresh();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                    list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        /// <summary>Depth first over this object and its descendants; inactive ones only when asked.</summary>
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return null;
            Component c = GetComponent(type);
            if (c != null)
                return c;
            foreach (Transform child in transformField.children.ToArray())
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            list.AddRange(GetComponents<T>());
            foreach (Transform child in transformField.children.ToArray())
                child.gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        /// <summary>This object, then its parents upward; inactive ones only when asked.</summary>
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = transformField; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        // ---- messages

        /// <summary>Calls the method (any visibility, no parameter or one) on every script of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        private bool Deliver(string methodName, object value)
        {
            bool any = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.destroyed && b.SendMessageTo(methodName, value))
                    any = true;
            }
            return any;
        }

        // ---- activation and destruction (engine side)

        internal void CollectObjects(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in transformField.children)
                child.gameObject.CollectObjects(list);
        }

        private static List<MonoBehaviour> ScriptsOf(List<GameObject> objects)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null)
                        list.Add(b);
                }
            }
            return list;
        }

        /// <summary>Brings every script of this hierarchy in line with its activity (Awake, OnEnable,
        /// OnDisable, coroutines stopped).</summary>
        internal void RefreshHierarchy()
        {
            List<GameObject> all = new List<GameObject>();
            CollectObjects(all);
            foreach (MonoBehaviour b in ScriptsOf(all))
                b.Refresh();
        }

        internal void DestroyHierarchy()
        {
            if (destroyed || destroying)
                return;
            List<GameObject> all = new List<GameObject>();
            CollectObjects(all);
            foreach (GameObject go in all)
                go.destroying = true;
            List<MonoBehaviour> scripts = ScriptsOf(all);
            foreach (MonoBehaviour b in scripts)
                b.Refresh();
            foreach (MonoBehaviour b in scripts)
            {
                if (b.awake && !b.destroyed)
                    b.CallMessage("OnDestroy", null);
            }
            transformField.Detach();
            foreach (GameObject go in all)
                go.MarkDestroyedSilently();
        }

        internal void MarkDestroyedSilently()
        {
            destroyed = true;
            foreach (Component c in components)
            {
                c.destroyed = true;
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null)
                    Engine.StopAll(b);
            }
        }

        private void ConvertToRectTransform()
        {
            Transform old = transformField;
            RectTransform rt = new RectTransform();
            rt.gameObjectField = this;
            old.CopyPoseTo(rt);
            old.ReplaceWith(rt);
            components[0] = rt;
            transformField = rt;
            old.destroyed = true;
            Engine.components.Add(rt);
        }
    }
}
