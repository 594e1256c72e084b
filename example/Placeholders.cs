// The host's placeholder maker: blank objects for the art and UI that the scripts' inspector fields point at.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Placeholders
{
    /// <summary>A child object under parent (a UI object under a UI parent) with those components.</summary>
    public static GameObject Child(Transform parent, string name, params Type[] components)
    {
        GameObject go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    /// <summary>A root UI object (a RectTransform) with that script, or a prefab one when asset is set.</summary>
    public static T Ui<T>(string name, Transform parent = null, bool asset = false) where T : Component
    {
        GameObject go = asset ? GameObject.CreatePrefab(name) : parent == null ? new GameObject(name, typeof(RectTransform)) : Child(parent, name);
        go.AddComponent<RectTransform>();
        return go.AddComponent<T>();
    }

    /// <summary>Gives each null public or [SerializeField] field of an engine type, or of a script type,
    /// a blank child named as the field; arrays and lists get lengths[field name] elements (none when
    /// not given). Script children are filled the same way.</summary>
    public static void Fill(Component c, Dictionary<string, int> lengths = null, int depth = 0)
    {
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetCustomAttribute<NonSerializedAttribute>() != null)
                    continue;
                Type ft = f.FieldType;
                Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                object value = f.GetValue(c);
                if (element == null && value == null && Fills(ft, depth))
                {
                    f.SetValue(c, Make(ft, c.transform, f.Name, lengths, depth));
                }
                else if (element != null && Fills(element, depth) && (value == null || ((ICollection)value).Count == 0))
                {
                    int n;
                    if (lengths == null || !lengths.TryGetValue(f.Name, out n))
                        n = 0;
                    IList list = ft.IsArray ? Array.CreateInstance(element, n) : (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < n; i++)
                    {
                        object e = Make(element, c.transform, f.Name, lengths, depth);
                        if (ft.IsArray)
                            list[i] = e;
                        else
                            list.Add(e);
                    }
                    f.SetValue(c, list);
                }
            }
        }
    }

    // Engine types (and the packages' components), and the game's own scripts but its views,
    // dialogs and singletons, which the builders place themselves.
    private static bool Fills(Type t, int depth)
    {
        if (t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(Material) || t == typeof(AudioClip))
            return true;
        if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
            return false;
        if (t.Assembly != typeof(Engine).Assembly)
            return depth < 3 && !typeof(View).IsAssignableFrom(t) && !typeof(BaseDialog).IsAssignableFrom(t) && !IsSingleton(t);
        return true;
    }

    private static bool IsSingleton(Type t)
    {
        for (; t != null; t = t.BaseType)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(SingletonMono<>))
                return true;
        }
        return false;
    }

    private static object Make(Type t, Transform parent, string name, Dictionary<string, int> lengths, int depth)
    {
        if (t == typeof(Sprite))
        {
            Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
            s.name = name;
            return s;
        }
        if (t == typeof(Material))
            return new Material((Shader)null) { name = name };
        if (t == typeof(AudioClip))
            return AudioClip.Create(name, 1, 1, 44100, false);
        GameObject go = Child(parent, name);
        if (t == typeof(GameObject))
            return go;
        if (t == typeof(RectTransform))
            return go.AddComponent<RectTransform>();
        if (typeof(Transform).IsAssignableFrom(t))
            return go.transform;
        if (typeof(Selectable).IsAssignableFrom(t))
            go.AddComponent<Image>();
        Component c = go.AddComponent(t);
        if (t.Assembly != typeof(Engine).Assembly)
            Fill(c, lengths, depth + 1);
        return c;
    }
}
