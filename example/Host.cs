// The host: registers the scenes and prefabs, runs the frames and carries out the commands of README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands. Setup registers the prefabs and the scene builders, Boot
/// loads scene 0, and Frame advances the engine by one step. Execute parses a command line and
/// hands it to Screen, Wait, Key, Button or Call. Taps and method calls run inside Guard, so an
/// exception is logged and stored in Engine.caughtExceptions and the run goes on; each is followed
/// by one Frame so its effects are processed. Screen gives a text snapshot of the current view,
/// dialog and visible loading panels and, during a fight, the map and both fighters.
/// </summary>
public static class Host
{
    /// <summary>Registers the scene builders and the prefabs (after Engine.Reset, which clears them).</summary>
    public static void Setup()
    {
        // Prefabs are registered before any scene builder is, since BootScene.Build and the
        // main-scene views load them by path.
        BootScene.RegisterPrefabs();
        MainScene.RegisterPrefabs();
        BattleScene.RegisterPrefabs();
        // The boot scene is registered as plain index 0, and the other two through SceneIndex.
        SceneManager.RegisterScene(0, BootScene.Build);
        SceneManager.RegisterScene(SceneIndex.MainScene, MainScene.Build);
        SceneManager.RegisterScene(SceneIndex.Battle, BattleScene.Build);
    }

    /// <summary>Setup, then the boot scene.</summary>
    public static void Boot()
    {
        Setup();
        SceneManager.LoadScene(0);
    }

    private static float Step
    {
        // Seconds per frame. With targetFrameRate 60 a frame is 1/60 ≈ 0.0167 s; when it is 0 or
        // negative the step is 1/30.
        get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30f; }
    }

    public static void Frame()
    {
        Engine.RunFrame(Step);
    }

    /// <summary>Runs frames for that many seconds (at least one frame), until the game quits.</summary>
    public static void Wait(float seconds)
    {
        // Step is read again on each pass, so a change to targetFrameRate during a wait takes
        // effect on the next frame.
        float t = 0f;
        do
        {
            t += Step;
            // The do-while runs at least one frame, even for "wait 0".
            Frame();
        }
        while (t < seconds - 1e-4f && !Engine.quitRequested);
    }

    /// <summary>One command line: Type.Method [arg], button NAME [n], key NAME SECONDS, wait SECONDS, show.</summary>
    public static void Execute(string line)
    {
        // Everything after '#' is ignored. The rest is split on whitespace with empty pieces
        // dropped, so "button BTN_A 1  # note" gives button, BTN_A, 1.
        int hash = line.IndexOf('#');
        string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        float seconds;
        // Each command needs its exact word count and, where it applies, a number that parses. A
        // line that fails this falls through: "wait abc" has no dot in its first word and is
        // reported as unknown.
        if (words[0] == "show" && words.Length == 1)
            Console.Write(Screen());
        else if (words[0] == "wait" && words.Length == 2 && Number(words[1], out seconds))
            Wait(seconds);
        else if (words[0] == "key" && words.Length == 3 && Number(words[2], out seconds))
            Key(words[1], seconds);
        else if (words[0] == "button" && (words.Length == 2 || words.Length == 3))
            Button(words[1], words.Length == 3 ? words[2] : "0");
        else if (words[0].IndexOf('.') > 0)
            Call(words[0], words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : null);
        else
            Console.WriteLine("Unknown command: " + line.Trim());
    }

    private static bool Number(string s, out float value)
    {
        // Invariant culture, so "0.5" parses the same in every locale.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    private static void Key(string name, float seconds)
    {
        KeyCode key;
        // Key names ignore case ("space" matches KeyCode.Space). Enum.TryParse also accepts a
        // number here.
        if (!Enum.TryParse(name, true, out key))
        {
            Console.WriteLine("Unknown key: " + name);
            return;
        }
        // The key is held for the whole wait and released afterwards, even when the wait ends
        // early because the game quits.
        Input.SetKey(key, true);
        Wait(seconds);
        Input.SetKey(key, false);
    }

    private static void Button(string name, string index)
    {
        int n;
        // A non-integer index is reported as an unknown command.
        if (!int.TryParse(index, out n))
        {
            Console.WriteLine("Unknown command: button " + name + " " + index);
            return;
        }
        List<Button> found = new List<Button>();
        // Only buttons whose object is active in the hierarchy and whose name matches exactly are
        // counted, in the order Engine.FindAll returns them; the index picks among these.
        foreach (Component c in Engine.FindAll(typeof(Button)))
        {
            if (c.gameObject.activeInHierarchy && c.name == name)
                found.Add((Button)c);
        }
        // The index is printed only when it is above 0, e.g. "No active button BTN_X (0 active)".
        if (n < 0 || n >= found.Count)
            Console.WriteLine("No active button " + name + (n > 0 ? " " + n : "") + " (" + found.Count + " active)");
        else if (!found[n].interactable)
            Console.WriteLine("Button " + name + " " + n + " is not interactable");
        else
        {
            // onClick is invoked directly, which skips Button's own interactable check; that is
            // why interactable is tested just before.
            Guard(() => found[n].onClick.Invoke());
            Frame();
        }
    }

    /// <summary>A public method on the most recently activated active component of the type (or a
    /// static one), as a tap on the button wired to it.</summary>
    private static void Call(string target, string arg)
    {
        // The split is at the last dot, so "Space.Type.Method" looks up "Space.Type"; FindType
        // accepts a full name as well.
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Type type = FindType(typeName);
        if (type == null)
        {
            Console.WriteLine("Unknown type: " + typeName);
            return;
        }
        MethodInfo method = null;
        object[] args = null;
        foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy))
        {
            // The arg fills the first parameter; the others must be optional and take their defaults.
            ParameterInfo[] ps = m.GetParameters();
            // With no argument every parameter must be optional; with one, only the first may be
            // required. Foo(int a, bool b = false) fits "3", but Foo(int a, int b) does not,
            // because the last required index is 1, which is not below 1.
            int given = arg != null ? 1 : 0;
            if (m.Name != methodName || m.IsGenericMethodDefinition || ps.Length < given || Array.FindLastIndex(ps, p => !p.IsOptional) >= given)
                continue;
            // Convert gives null when the text does not fit the first parameter, and that overload
            // is then skipped.
            object[] a = given == 0 ? new object[0] : Convert(arg, ps[0].ParameterType);
            if (a != null && ps.Length > given)
            {
                // Parameters after the given one are filled with their declared defaults.
                Array.Resize(ref a, ps.Length);
                for (int i = given; i < ps.Length; i++)
                    a[i] = ps[i].DefaultValue;
            }
            // The first overload that fits wins, unless a later one takes an int first, which
            // replaces it; so "3" reaches Foo(int) rather than Foo(string) whatever their order.
            if (a != null && (method == null || given == 1 && ps[0].ParameterType == typeof(int)))
            {
                method = m;
                args = a;
            }
        }
        if (method == null)
        {
            Console.WriteLine(typeName + " has no public method " + methodName + (arg != null ? " taking " + arg : "()"));
            return;
        }
        Component self = null;
        if (!method.IsStatic)
        {
            // Among enabled scripts on active objects, the one with the highest enableOrder, that
            // is the most recently enabled, becomes the target.
            foreach (Component c in Engine.FindAll(type))
            {
                Behaviour b = c as Behaviour;
                if (c.gameObject.activeInHierarchy && (b == null || b.enabled) && (self == null || b != null && b.enableOrder > ((Behaviour)self).enableOrder))
                    self = c;
            }
            if (self == null)
            {
                Console.WriteLine("No active " + typeName);
                return;
            }
        }
        Guard(() =>
        {
            // A non-void result is printed through string concatenation, so null shows as nothing
            // after "= ".
            object result = method.Invoke(self, args);
            if (method.ReturnType != typeof(void))
                Console.WriteLine(target + " = " + result);
        });
        // The frame runs even when the call threw.
        Frame();
    }

    private static Type FindType(string name)
    {
        // The game's assembly is searched first, then the engine's, then the host's, and the first
        // match wins. Only Component types count, so "Host.Setup" gives "Unknown type: Host".
        foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly, typeof(Host).Assembly })
        {
            foreach (Type t in a.GetTypes())
            {
                if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                    return t;
            }
        }
        return null;
    }

    // The argument for that parameter type (an int if a number, else a string; enums by name or number); null if it does not fit.
    private static object[] Convert(string arg, Type type)
    {
        int i;
        float f;
        // Whether the text is an integer is worked out once, since both int and enum parameters
        // use it.
        bool isInt = int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i);
        if (type == typeof(string))
            return new object[] { arg };
        if (type == typeof(int) && isInt)
            return new object[] { i };
        if (type == typeof(float) && Number(arg, out f))
            return new object[] { f };
        // Only lowercase "true" or "false" fit a bool; "True" makes the overload skip.
        if (type == typeof(bool) && (arg == "true" || arg == "false"))
            return new object[] { arg == "true" };
        // A number becomes the enum value with that underlying value whether or not it is defined;
        // other text is matched against names, ignoring case.
        if (type.IsEnum && isInt)
            return new object[] { Enum.ToObject(type, i) };
        object e;
        if (type.IsEnum && Enum.TryParse(type, arg, true, out e))
            return new object[] { e };
        return null;
    }

    // An exception in a tap is logged and kept, as the engine does; the program goes on.
    private static void Guard(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            // MethodInfo.Invoke wraps the method's exception in TargetInvocationException;
            // unwrapping it stores and logs the game's own exception.
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Engine.caughtExceptions.Add(e);
            Debug.LogException(e);
        }
    }

    /// <summary>The screen: the view on screen, the open dialog and a loading panel if one shows, each
    /// with the text of its active Texts (blank ones left out), in hierarchy order.</summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        ViewManager views = UnityEngine.Object.FindObjectOfType<ViewManager>();
        View view = views != null ? views.currentView : null;
        Describe(sb, "view", view != null && view.gameObject.activeInHierarchy ? view : null);
        // CurrentDialog is asked only when a DialogManager exists in the scene.
        BaseDialog dialog = UnityEngine.Object.FindObjectOfType<DialogManager>() != null ? DialogManager.CurrentDialog() : null;
        Describe(sb, "dialog", dialog != null && dialog.gameObject.activeInHierarchy ? dialog : null);
        GlobalGUI gui = UnityEngine.Object.FindObjectOfType<GlobalGUI>();
        if (gui != null)
        {
            // Panels are checked in main-menu, UI-view, battle order, and every active one gets
            // its own "loading" block.
            foreach (Component panel in new Component[] { gui.loadMainMenu, gui.loadUIView, gui.loadBattle })
            {
                if (panel != null && panel.gameObject.activeInHierarchy)
                    Describe(sb, "loading", panel);
            }
        }
        InGameManager fight = UnityEngine.Object.FindObjectOfType<InGameManager>();
        // Fighter lines appear only once InGameManager has an npc.
        if (fight != null && fight.npc != null)
        {
            sb.Append("map: ").Append(UnityEngine.Object.FindObjectOfType<MapInfo>().name).Append('\n');
            foreach (BaseCharacter f in new BaseCharacter[] { fight.player, fight.npc })
                sb.AppendFormat(CultureInfo.InvariantCulture, "fighter: {0} {1} HP {2} KI {3} at {4:0},{5:0}\n", f.name, f.stateID, (int)f.HP, (float)f.KI, f.transform.position.x, f.transform.position.y);
        }
        return sb.ToString();
    }

    private static void Describe(StringBuilder sb, string what, Component c)
    {
        // Writes "what: none" when there is nothing, otherwise "what: name (TypeName)".
        sb.Append(what).Append(": ").Append(c == null ? "none" : c.name + " (" + c.GetType().Name + ")").Append('\n');
        if (c != null)
            Texts(sb, c.transform);
    }

    private static void Texts(StringBuilder sb, Transform t)
    {
        // An inactive object hides its whole subtree, children included.
        if (!t.gameObject.activeInHierarchy)
            return;
        Text text = t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
            sb.Append("  ").Append(t.name).Append(": ").Append(text.text.Replace("\n", " ")).Append('\n');
        // Children are visited depth-first, in hierarchy order.
        for (int i = 0; i < t.childCount; i++)
            Texts(sb, t.GetChild(i));
    }
}
