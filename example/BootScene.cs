// The boot scene (build index 0), kept across loads: the managers, the loading panels, the dialogs and the sound.
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Builds the boot scene in two steps. RegisterPrefabs runs first: for each Dialogs entry it makes
/// a placeholder dialog prefab and registers it under a Dialogs/ resource path. Build then loads
/// those same paths into a SpawnPool on the DialogManager, so RegisterPrefabs must run before it.
/// Build also creates one object per manager, the GlobalGUI with its three loading panels, an
/// AudioManager with a tiny generated clip for every sound and music enum value, and the
/// UI2DManager with one child per UI2D name. Each root goes through Keep.
/// </summary>
public static class BootScene
{
    /// <summary>Dialog prefab name (as DialogManager names it) and its script.</summary>
    public static readonly KeyValuePair<string, Type>[] Dialogs =
    {
        new KeyValuePair<string, Type>("MessageDialog", typeof(MessageDialog)),
        new KeyValuePair<string, Type>("ExitGameDialog", typeof(ExitGameDialog)),
        new KeyValuePair<string, Type>("DailyLoginDialog", typeof(MessageDialog)),
        new KeyValuePair<string, Type>("MessageWithOptionDialog", typeof(MessageWithOptionDialog)),
        new KeyValuePair<string, Type>("BuyDiamondDialog", typeof(BuyDiamondDialog)),
        new KeyValuePair<string, Type>("BuyStarterPackDialog", typeof(BuyStarterPackDialog)),
        new KeyValuePair<string, Type>("BuyComboPack1Dialog", typeof(BuyComboPack1Dialog)),
        new KeyValuePair<string, Type>("BuyComboPack2Dialog", typeof(BuyComboPack2Dialog)),
        new KeyValuePair<string, Type>("BoosterDialog", typeof(BoosterDialog)),
        new KeyValuePair<string, Type>("AchievementDialog", typeof(MessageDialog)),
    };

    /// <summary>
    /// Array lengths passed to Placeholders.Fill for the dialog scripts only: a field named
    /// BoosterRemainText or BoosterUseText is made three elements long.
    /// </summary>
    private static readonly Dictionary<string, int> DialogArrays = new Dictionary<string, int> { { "BoosterRemainText", 3 }, { "BoosterUseText", 3 } };

    /// <summary>Makes the dialog prefabs and registers them under Dialogs/NAME.</summary>
    public static void RegisterPrefabs()
    {
        // Runs once per Dialogs entry, in array order; Build later creates the pools in that same
        // order.
        foreach (KeyValuePair<string, Type> d in Dialogs)
        {
            GameObject prefab = GameObject.CreatePrefab(d.Key);
            prefab.AddComponent<RectTransform>();
            // The component added is the entry's Type, so DailyLoginDialog and AchievementDialog
            // both carry a MessageDialog; Fill gets that script together with DialogArrays.
            Placeholders.Fill(prefab.AddComponent(d.Value), DialogArrays);
            // The two entries that reuse MessageDialog differ only by name here, so each gets a
            // fixed message on LBL_MSG, written after Fill has run on the script.
            if (d.Key == "DailyLoginDialog")
                prefab.GetComponent<MessageDialog>().LBL_MSG.text = "Daily login recorded! Come back tomorrow!";
            else if (d.Key == "AchievementDialog")
                prefab.GetComponent<MessageDialog>().LBL_MSG.text = "Achievements are coming soon!";
            // Build loads every prefab back from this same Dialogs/ path, so the two strings must
            // stay in step.
            Resources.Register("Dialogs/" + d.Key, prefab);
        }
    }

    public static void Build()
    {
        // Every manager gets its own root object named after its type, for example a DataManager
        // on an object called DataManager.
        Keep(new GameObject("BootGameManager", typeof(BootGameManager)));
        foreach (Type t in new[] { typeof(ConfigDataManager), typeof(DataManager), typeof(GameManager), typeof(TrackingManager), typeof(AdsManager), typeof(ShopManager), typeof(DetectCheat) })
            Keep(new GameObject(t.Name, t));

        // The three loading panels are created as children of the GUI and assigned to its fields
        // before Fill(gui) runs over the GUI script.
        GlobalGUI gui = Placeholders.Ui<GlobalGUI>("GlobalGUI");
        gui.loadBattle = Panel<LoadBattle>(gui, "LoadBattle", false);
        // Only the main-menu loading panel starts active and opaque; the battle and UI-view panels
        // start inactive at alpha 0.
        gui.loadMainMenu = Panel<LoadMainMenu>(gui, "LoadMainMenu", true);
        gui.loadUIView = Panel<LoadUIView>(gui, "LoadUIView", false);
        Placeholders.Fill(gui);
        // The cheat mask starts hidden.
        gui.cheatMask.SetActive(false);
        gui.GrayscaleMaterial.name = "Grayscale";
        Keep(gui.gameObject);

        DialogManager dialogs = Placeholders.Ui<DialogManager>("DialogManager");
        // The pool sits on the DialogManager object and gets one PrefabPool per Dialogs entry,
        // built from the prefab registered under Dialogs/NAME, so RegisterPrefabs must have run
        // first.
        SpawnPool pool = dialogs.gameObject.AddComponent<SpawnPool>();
        foreach (KeyValuePair<string, Type> d in Dialogs)
            pool.CreatePrefabPool(new PrefabPool(Resources.Load<GameObject>("Dialogs/" + d.Key).transform));
        Keep(dialogs.gameObject);

        // Unlike the UI roots, the audio manager is a plain GameObject and is not made through
        // Placeholders.Ui.
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        MenuSoundIndex[] sounds = (MenuSoundIndex[])Enum.GetValues(typeof(MenuSoundIndex));
        // One MenuSound per MenuSoundIndex value. Each has a one-sample, one-channel 44100 Hz clip
        // named sound_ plus the enum name, at volume and pitch 1. The musics below are built the
        // same way, with music_ names.
        audio.sounds = Array.ConvertAll(sounds, i => new MenuSound { soundIndex = i, clip = AudioClip.Create("sound_" + i, 1, 1, 44100, false), volume = 1f, pitch = 1f });
        MusicIndex[] musics = (MusicIndex[])Enum.GetValues(typeof(MusicIndex));
        audio.musics = Array.ConvertAll(musics, i => new Music { musicIndex = i, clip = AudioClip.Create("music_" + i, 1, 1, 44100, false), volume = 1f, pitch = 1f });
        Keep(audio.gameObject);

        UI2DManager ui2d = Placeholders.Ui<UI2DManager>("UI2DManager");
        // One child per UI2D name, in the order Enum.GetNames returns them (by value), so
        // UIList[i] is the child named after the i-th value.
        ui2d.UIList = Array.ConvertAll(Enum.GetNames(typeof(UI2DManager.UI2D)), n => Placeholders.Child(ui2d.transform, n));
        Keep(ui2d.gameObject);
    }

    // A loading panel: a CanvasGroup of its own (shown when active, at alpha 1), its text and image.
    private static T Panel<T>(GlobalGUI gui, string name, bool shown) where T : Component
    {
        // The panel object is created under the GUI's transform.
        T panel = Placeholders.Ui<T>(name, gui.transform);
        CanvasGroup canv = panel.gameObject.AddComponent<CanvasGroup>();
        canv.alpha = shown ? 1f : 0f;
        // T is only known to be a Component, so canv is set through reflection. GetField finds a
        // public field named canv; for a T without one it returns null, and SetValue then throws.
        panel.GetType().GetField("canv").SetValue(panel, canv);
        // Fill runs after canv has been set.
        Placeholders.Fill(panel);
        // Whether the panel is active follows shown, matching the alpha set above.
        panel.gameObject.SetActive(shown);
        return panel;
    }

    /// <summary>
    /// Every root built here goes through this one call to DontDestroyOnLoad.
    /// </summary>
    private static void Keep(GameObject root)
    {
        UnityEngine.Object.DontDestroyOnLoad(root);
    }
}
