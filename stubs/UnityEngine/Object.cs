// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object, with the
// engine's null rule, Instantiate (deep copy) and the object lookups. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;

        private string objectName = string.Empty;
        private readonly int instanceId = ++nextId;
        internal bool destroyed;

        /// <summary>A component's name is its GameObject's name.</summary>
        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null)
                    return c.gameObject != null ? c.gameObject.name : string.Empty;
                return objectName;
            }
            set
            {
                Component c = this as Component;
                if (c != null)
                {
                    if (c.gameObject != null)
                        c.gameObject.name = value;
                    return;
                }
                objectName = value;
            }
        }

        // ---- the null rule: a destroyed object equals null and is false as a bool.

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return destroyed;
            Object o = other as Object;
            return (object)o != null && this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        // ---- Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject is copied here, because Clone reads the original as a GameObject
            // and that is null for anything else; Unity's Instantiate also takes a component,
            // copying its whole GameObject and returning the copy's matching component.
            return (T)Cloner.Clone(original);
        }

        // ---- Destroy

        /// <summary>Keeps the object's root GameObject through scene loads. As in the engine, it only
        /// works on a root object (or a component on one).</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target))
                return;
            GameObject go = target as GameObject;
            if (go == null)
            {
                Component c = target as Component;
                if (c != null)
                    go = c.gameObject;
            }
            if (go == null)
                return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroyOnLoad = true;
        }

        // ---- lookups

        /// <summary>The first active live object of type T, in creation order; null if none.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            // Only components are searched, so asking for GameObject or any type that is not a
            // component always gives null here; Unity's FindObjectOfType also finds GameObjects.
            foreach (Component c in Engine.LiveComponents<Component>())
            {
                if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
                    return c;
            }
            return null;
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj))
                return;
            // Anything but a GameObject is left alive by this method; in Unity, destroying a
            // component removes just that component from its GameObject.
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.DestroyHierarchy();
            }
        }
    }

    /// <summary>The deep copy behind Instantiate.</summary>
    internal static class Cloner
    {
        private static readonly Assembly engineAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

            GameObject copy;
            Engine.BeginDefer();
            try
            {
                copy = CopyObjects(sourceGo, map);
                CopyAllFields(sourceGo, map);
                copy.name = sourceGo.name + "(Clone)";
            }
            finally
            {
                Engine.EndDefer();
            }
            return (Object)map[original];
        }

        /// <summary>Makes the GameObjects, transforms and (blank) components of the hierarchy.</summary>
        private static GameObject CopyObjects(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfField = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            source.transform.CopyPoseTo(go.transform);
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed)
                    continue;
                map[c] = go.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                GameObject childCopy = CopyObjects(child.gameObject, map);
                childCopy.transform.Attach(go.transform);
            }
            return go;
        }

        private static void CopyAllFields(GameObject source, Dictionary<object, object> map)
        {
            foreach (Component c in source.components.ToArray())
            {
                object target;
                if (c is Transform || !map.TryGetValue(c, out target))
                    continue;
                Behaviour b = c as Behaviour;
                if (b != null)
                    ((Behaviour)target).enabledField = b.enabledField;
                CopyFields(c, target, c.GetType(), map);
            }
            foreach (Transform child in source.transform.children.ToArray())
                CopyAllFields(child.gameObject, map);
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsToCopy(type))
                f.SetValue(target, CloneValue(f.GetValue(source), map));
        }

        /// <summary>The fields a copy takes: for the game's types, those the engine serializes (public or
        /// [SerializeField], not [NonSerialized], of a serializable type); for the stand-ins' own types,
        /// all instance fields but [NonSerialized] ones.</summary>
        private static FieldInfo[] FieldsToCopy(Type type)
        {
            FieldInfo[] result;
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out result))
                    return result;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsLiteral)
                        continue;
                    if (t.Assembly == engineAssembly || IsSerializedField(f))
                        list.Add(f);
                }
            }
            result = list.ToArray();
            lock (fieldCache)
                fieldCache[type] = result;
            return result;
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                return false;
            if (!f.IsPublic && !HasAttribute(f, "SerializeField"))
                return false;
            return IsSerializableType(f.FieldType);
        }

        private static bool HasAttribute(MemberInfo m, string name)
        {
            foreach (object a in m.GetCustomAttributes(true))
            {
                string n = a.GetType().Name;
                if (n == name || n == name + "Attribute")
                    return true;
            }
            return false;
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (typeof(Object).IsAssignableFrom(t))
                return true;
            // Element types go through the same test, so an array of lists or a list of arrays
            // counts as serializable here; Unity's serializer does not store nested collections.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition)
                return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal))
                return false;
            if (t.Assembly == engineAssembly)
                return true;
            return t.IsSerializable;
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            // A null field stays null in the copy; Unity's serializer fills a null field of a
            // plain serializable class with a new instance.
            if (value == null)
                return null;
            object mapped;
            Object obj = value as Object;
            if ((object)obj != null)
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Type || t == typeof(decimal))
                return value;
            if (t.IsValueType)
            {
                if (t.Assembly == engineAssembly || (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)))
                    return value;
                object boxed = value;
                CopyFields(value, boxed, t, map);
                return boxed;
            }
            // Within one copy, an object met twice maps to the same copy, so shared references
            // stay shared; Unity's serializer stores plain classes inline, so each field gets its
            // own copy.
            if (map.TryGetValue(value, out mapped))
                return mapped;
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                    return value;
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t, source.Count);
                map[value] = copy;
                foreach (object item in source)
                    copy.Add(CloneValue(item, map));
                return copy;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal))
                return value;
            return CloneClass(value, t, map);
        }

        private static object CloneClass(object value, Type t, Dictionary<object, object> map)
        {
            object copy;
            try
            {
                copy = Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                copy = RuntimeHelpers.GetUninitializedObject(t);
            }
            map[value] = copy;
            CopyFields(value, copy, t, map);
            return copy;
        }
    }
}
