// The battle scene (SceneIndex.Battle): the camera, the effect pool, the HUD, the views and InGameManager,
// and the prefabs that a fight loads: maps, fighters, skills and effects.
using System;
using System.Reflection;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class BattleScene
{
    /// <summary>Layers of the player's and the NPC's BODY (their hitboxes) and of the skills, which meet
    /// each other; an attack collider stays on layer 0, which no mask holds.</summary>
    public const int PlayerLayer = 8, NpcLayer = 9, SkillLayer = 10;

    private static readonly Vector2 Body = new Vector2(50f, 80f);

    /// <summary>Makes Effect/*, Skill/*, Map/N (one per ConfigBattleMap row), Fighter/Player, Fighter/Npc,
    /// before any CharacterInfo is loaded (its prefab paths are resolved then).</summary>
    public static void RegisterPrefabs()
    {
        Prefab("Effect/Hit", typeof(SpriteRenderer), typeof(AutoDestroyFX));
        Prefab("Effect/Flash", typeof(SpriteRenderer), typeof(AutoDestroyFX));
        Skill<KiBlast>("Skill/KiBlast", "KI_BLAST");
        Skill<CounterKi>("Skill/CounterKi", "KI_BLAST");
        Kameha beam = Skill<Kameha>("Skill/Kameha", "KI_BEAM");
        beam.moveSpeed = 800f;
        beam.height = 30f;
        foreach (string p in new[] { "startPoint", "midPoint", "endPoint" })
        {
            GameObject point = Placeholders.Child(beam.transform, p, typeof(SpriteRenderer));
            point.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(40, 30), new Rect(0f, 0f, 40f, 30f), Vector2.zero);
            typeof(Kameha).GetField(p).SetValue(beam, point.transform);
        }

        int maps = Resources.Load<ConfigBattleMap>("DataTable/ConfigBattleMap").records.Count;
        for (int i = 0; i < maps; i++)
        {
            GameObject map = Prefab("Map/" + i);
            map.tag = "MAP";
            MapInfo info = map.AddComponent<MapInfo>();
            info.ground = 0f;
            info.sky = 400f;
            info.left = -500f;
            info.right = 500f;
        }
        Fighter("Fighter/Player", typeof(PlayerControl), PlayerLayer, NpcLayer);
        Fighter("Fighter/Npc", typeof(NpcControl), NpcLayer, PlayerLayer).AddComponent<AIControl>();
    }

    public static void Build()
    {
        GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(CameraFxHandle));
        cam.tag = "MainCamera";
        Placeholders.Child(cam.transform, "CameraShake", typeof(CameraShake));
        new GameObject("InGameEffect", typeof(SpawnPool));

        InGameGUI gui = Placeholders.Ui<InGameGUI>("InGameGUI");
        gui.pushBtn = Placeholders.Child(gui.transform, "pushBtn", typeof(Image), typeof(Button));
        gui.pushBtn.SetActive(false);
        Placeholders.Fill(gui);

        Transform root = Placeholders.Ui<ViewManager>("ViewManager").transform;
        foreach (ViewIndex id in new[] { ViewIndex.EmptyView, ViewIndex.PauseView, ViewIndex.RewardView, ViewIndex.HelpView, ViewIndex.MainMenuView })
        {
            Type type = id == ViewIndex.PauseView ? typeof(PauseView) : id == ViewIndex.RewardView ? typeof(RewardView) : id == ViewIndex.HelpView ? typeof(InfoView) : typeof(View);
            View v = (View)Placeholders.Child(root, id.ToString(), type).GetComponent(type);
            v.viewID = id;
            if (v is InfoView)
                ((InfoView)v).throughLoadView = false;
            // RewardView's buttons: BTN_REBORN's image turns gray when no video is ready.
            foreach (FieldInfo f in type.GetFields())
            {
                if (f.FieldType == typeof(GameObject) && f.Name.StartsWith("BTN_"))
                    f.SetValue(v, Placeholders.Child(v.transform, f.Name, typeof(Image), typeof(Button)));
            }
            Placeholders.Fill(v);
            v.gameObject.SetActive(false);
        }
        new GameObject("InGameManager", typeof(InGameManager));
    }

    // A fighter: BODY (child 0: its box, its hitbox, SPRITE, SHADOW, GHOST, ATK_COLLIDER reaching 200
    // ahead), the scripts the controls fetch, and FighterEffectSpam's effects.
    private static GameObject Fighter(string path, Type control, int layer, int opLayer)
    {
        GameObject root = Prefab(path);
        GameObject body = Placeholders.Child(root.transform, "BODY", typeof(BoxCollider2D), typeof(HitboxArea));
        body.layer = layer;
        body.GetComponent<BoxCollider2D>().size = Body;
        Placeholders.Child(body.transform, "SPRITE", typeof(SkeletonAnimation));
        Placeholders.Child(body.transform, "SHADOW");
        Placeholders.Fill(Placeholders.Child(body.transform, "GHOST", typeof(GhostEffect)).GetComponent<GhostEffect>());
        GameObject atk = Placeholders.Child(body.transform, "ATK_COLLIDER", typeof(BoxCollider2D), typeof(CheckAtkCollider));
        atk.transform.localPosition = new Vector3(100f, 0f, 0f);
        atk.GetComponent<BoxCollider2D>().size = new Vector2(200f, 80f);
        atk.GetComponent<CheckAtkCollider>().opMask = 1 << opLayer;
        atk.SetActive(false);

        ((BaseCharacter)root.AddComponent(control)).opMask = 1 << opLayer;
        root.AddComponent<SpineAnimator>();
        root.AddComponent<AudioHandle>();
        FighterEffectSpam spam = root.AddComponent<FighterEffectSpam>();
        foreach (FieldInfo f in typeof(FighterEffectSpam).GetFields())
        {
            // One shared prefab per effect; the auras stay until the charge ends, the others go by themselves.
            GameObject fx = Resources.Load<GameObject>("Effect/" + f.Name) ?? Prefab("Effect/" + f.Name, typeof(SpriteRenderer));
            if (!f.Name.Contains("ura") && fx.GetComponent<AutoDestroyFX>() == null)
                fx.AddComponent<AutoDestroyFX>();
            f.SetValue(spam, f.FieldType == typeof(Transform) ? (object)fx.transform : new FighterEffectItem { prefab = fx.transform });
        }
        FighterMoveController2D mover = root.AddComponent<FighterMoveController2D>();
        mover.colliderSize = Body;
        mover.EnemyMask = 1 << opLayer;
        return root;
    }

    private static T Skill<T>(string path, string tag) where T : BaseSkill
    {
        GameObject skill = Prefab(path, typeof(BoxCollider2D), typeof(T));
        skill.tag = tag;
        skill.layer = SkillLayer;
        skill.GetComponent<BoxCollider2D>().size = new Vector2(10f, 10f);
        return skill.GetComponent<T>();
    }

    private static GameObject Prefab(string path, params Type[] components)
    {
        GameObject prefab = GameObject.CreatePrefab(path.Substring(path.IndexOf('/') + 1));
        foreach (Type t in components)
            prefab.AddComponent(t);
        Resources.Register(path, prefab);
        return prefab;
    }
}
