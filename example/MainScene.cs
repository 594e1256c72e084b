// The main scene (SceneIndex.MainScene): the ViewManager with the menu screens, and the list items they instantiate.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets up the main scene in two steps. RegisterPrefabs makes the CharacterItem and ShopItem
/// list-item prefabs under UI/ paths. Build must run after it: Build creates the ViewManager and
/// one inactive view per ViewIndex used, and hands those prefabs to the views that list items. Both
/// steps follow one pattern: create the component through Placeholders, let an optional callback
/// lay out specific children, then run Placeholders.Fill, with Arrays giving the lengths of named
/// array fields.
/// </summary>
public static class MainScene
{
    /// <summary>Array lengths where the views index them: four game modes, eight casino slots, three prize kinds.</summary>
    private static readonly Dictionary<string, int> Arrays = new Dictionary<string, int>
    {
        { "BTN_MODES", 4 }, { "RewardImages", 8 }, { "RewardTexts", 8 }, { "RewardImageSprites", 3 },
    };

    /// <summary>Makes the list items that the views instantiate: UI/CharacterItem, UI/ShopItem.</summary>
    public static void RegisterPrefabs()
    {
        // CharacterItem needs no hand-built children and is made by the filler alone.
        Prefab<CharacterItem>("UI/CharacterItem", null);
        Prefab<ShopItem>("UI/ShopItem", item =>
        {
            // The price sits on the unlock button, so an unlocked fighter shows "UNLOCKED" instead.
            item.BTN_UNLOCK = Placeholders.Child(item.transform, "BTN_UNLOCK", typeof(Image), typeof(Button)).GetComponent<Button>();
            // LBL_PRICE and VIEWADS are children of the unlock button rather than of the item.
            item.LBL_PRICE = Placeholders.Child(item.BTN_UNLOCK.transform, "LBL_PRICE", typeof(Text)).GetComponent<Text>();
            item.VIEWADS = Placeholders.Child(item.BTN_UNLOCK.transform, "VIEWADS", typeof(Text)).GetComponent<Text>();
            // OBJ_UNLOCKED is a sibling of the button and holds a fixed "UNLOCKED" label.
            item.OBJ_UNLOCKED = Placeholders.Child(item.transform, "OBJ_UNLOCKED");
            Placeholders.Child(item.OBJ_UNLOCKED.transform, "LBL_UNLOCKED", typeof(Text)).GetComponent<Text>().text = "UNLOCKED";
        });
    }

    private static void Prefab<T>(string path, Action<T> set) where T : Component
    {
        // The object is named after the last path segment, so "UI/ShopItem" becomes "ShopItem";
        // the parent is null.
        T item = Placeholders.Ui<T>(path.Substring(path.LastIndexOf('/') + 1), null, true);
        // The callback runs before Fill, so fields it sets are in place when the filler runs.
        if (set != null)
            set(item);
        Placeholders.Fill(item);
        // Registered under the full path, which is what Build and the views load.
        Resources.Register(path, item.gameObject);
    }

    public static void Build()
    {
        // Every view is created under the ViewManager's transform.
        Transform root = Placeholders.Ui<ViewManager>("ViewManager").transform;
        // EmptyView uses the base View script.
        View(root, typeof(View), ViewIndex.EmptyView);

        View(root, typeof(MenuView), ViewIndex.MenuView, v =>
        {
            MenuView m = (MenuView)v;
            // LBL_VERSION sits inside a VERSION_PANEL child, not directly on the view.
            m.LBL_VERSION = Placeholders.Child(Placeholders.Child(v.transform, "VERSION_PANEL").transform, "LBL_VERSION", typeof(Text)).GetComponent<Text>();
            // The starter-pack button, timer label and note object are all children of
            // STARTER_PACK_GROUP.
            m.STARTER_PACK_GROUP = Placeholders.Child(v.transform, "STARTER_PACK_GROUP").GetComponent<RectTransform>();
            m.BTN_STARTER_PACK = Placeholders.Child(m.STARTER_PACK_GROUP, "BTN_STARTER_PACK", typeof(Image), typeof(Button)).GetComponent<Button>();
            m.LBL_STARTER_PACK_TIME = Placeholders.Child(m.STARTER_PACK_GROUP, "LBL_STARTER_PACK_TIME", typeof(Text)).GetComponent<Text>();
            m.OBJ_STARTER_PACK_NOTE = Placeholders.Child(m.STARTER_PACK_GROUP, "OBJ_STARTER_PACK_NOTE");
            // The daily task panel is filled on its own by a separate Fill call and starts hidden.
            m.OBJ_DAILY_TASK_PANEL = Placeholders.Child(v.transform, "OBJ_DAILY_TASK_PANEL", typeof(DailyTaskPanel)).GetComponent<DailyTaskPanel>();
            Placeholders.Fill(m.OBJ_DAILY_TASK_PANEL);
            m.OBJ_DAILY_TASK_PANEL.gameObject.SetActive(false);
        });
        View(root, typeof(SelectModeView), ViewIndex.SelectModeView);
        // ArcadeView and VersusView share the ArcadeView script and are told apart only by viewID;
        // both get the CharacterItem prefab.
        View(root, typeof(ArcadeView), ViewIndex.ArcadeView, v => ((ArcadeView)v).characterItem = Resources.Load<GameObject>("UI/CharacterItem"));
        View(root, typeof(ArcadeView), ViewIndex.VersusView, v => ((ArcadeView)v).characterItem = Resources.Load<GameObject>("UI/CharacterItem"));
        View(root, typeof(PrepareFightView), ViewIndex.PrepareFightView);
        // ShopView gets the ShopItem prefab registered above.
        View(root, typeof(ShopView), ViewIndex.ShopView, v => ((ShopView)v).shopItem = Resources.Load<GameObject>("UI/ShopItem"));
        View(root, typeof(CasinoView), ViewIndex.CasinoView);
        View(root, typeof(SettingView), ViewIndex.SettingView);
        // CreditView and TutorialView both use InfoView.
        View(root, typeof(InfoView), ViewIndex.CreditView);
        View(root, typeof(InfoView), ViewIndex.TutorialView);
    }

    /// <summary>A view named as its viewID, under the ViewManager, inactive until shown; set lays out
    /// what the filler cannot guess.</summary>
    private static View View(Transform root, Type type, ViewIndex id, Action<View> set = null)
    {
        // The view object is named after its id, e.g. ViewIndex.ShopView gives "ShopView".
        View v = (View)Placeholders.Child(root, id.ToString(), type).GetComponent(type);
        // viewID is set before the callback and Fill run.
        v.viewID = id;
        if (set != null)
            set(v);
        Placeholders.Fill(v, Arrays);
        // Every view starts inactive.
        v.gameObject.SetActive(false);
        return v;
    }
}
