using UnityEngine;

/// <summary>
/// Runs a battle in the Battle scene. On Start it builds the fight that GameManager chose: the map
/// prefab "Map/&lt;GameManager.map&gt;" (a ConfigBattleMap record index, e.g. "Map/0"), then the fighter
/// prefabs "Fighter/Player" and "Fighter/Npc", each given the CharacterInfo assets
/// "CharacterInfo/&lt;name&gt;" named by its ConfigFighter record's level_data, one per power level.
/// </summary>
public class InGameManager : SingletonMono<InGameManager>
{
    /// <summary>
    /// Revives a player may take in one battle.
    /// </summary>
    public static int sMaxReborn = 1;

    /// <summary>
    /// Fighter sounds are off, from the sound setting when the battle starts.
    /// </summary>
    public bool isMute;

    public int RebornCounter;

    [HideInInspector]
    public PlayerControl player;
    [HideInInspector]
    public NpcControl npc;

    // The player's HP when the fight started: a win that ends at or above it is perfect.
    private int startHp;

    void Start()
    {
        isMute = !SingletonMono<DataManager>.I.isSoundOn;
        GameManager gm = SingletonMono<GameManager>.I;

        // The map goes first: the fighters' movers and the AI find it by its MAP tag when they wake.
        Instantiate(Resources.Load<GameObject>("Map/" + gm.map));
        MapInfo mapInfo = GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();

        player = SpawnFighter("Fighter/Player", mapInfo, 0.25f).GetComponent<PlayerControl>();
        npc = SpawnFighter("Fighter/Npc", mapInfo, 0.75f).GetComponent<NpcControl>();
        player._oppenent = npc;
        npc._oppenent = player;

        ConfigFighterRecord playerRecord = ConfigDataManager.configFighter.records[gm.player];
        ConfigFighterRecord npcRecord = ConfigDataManager.configFighter.records[gm.npc];
        player.InitFighter(LoadLevels(playerRecord));
        npc.InitFighter(LoadLevels(npcRecord));
        startHp = player.HP;

        SingletonMono<CameraFxHandle>.I.SetP(player.transform, npc.transform);
        SingletonMono<InGameGUI>.I.p1Hub.SetAvatar(playerRecord.image);
        SingletonMono<InGameGUI>.I.p2Hub.SetAvatar(npcRecord.image);

        player.StartFight();
        npc.StartFight();

        SingletonMono<GlobalGUI>.I.loadBattle.HideLoadBattle();
    }

    /// <summary>
    /// Places the fighter at a fraction of the map's width, standing on the ground.
    /// </summary>
    GameObject SpawnFighter(string path, MapInfo mapInfo, float across)
    {
        GameObject fighter = Instantiate(Resources.Load<GameObject>(path));
        float halfHeight = fighter.GetComponent<FighterMoveController2D>().colliderSize.y / 2f;
        fighter.transform.position = new Vector3(Mathf.Lerp(mapInfo.left, mapInfo.right, across), mapInfo.ground + halfHeight, 0f);
        return fighter;
    }

    CharacterInfo[] LoadLevels(ConfigFighterRecord record)
    {
        string[] names = record.GetLevelData();
        CharacterInfo[] levels = new CharacterInfo[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            levels[i] = Resources.Load<CharacterInfo>("CharacterInfo/" + names[i]);
        }
        return levels;
    }

    /// <summary>
    /// Records the result for RewardView. A win is perfect when the player has lost no HP. In
    /// survival the player's HP is kept for the next fight.
    /// </summary>
    public void BattleEnd(bool isPlayerWin)
    {
        GameManager gm = SingletonMono<GameManager>.I;
        gm.isWin = isPlayerWin;
        gm.isPrefectWin = isPlayerWin && player.HP >= startHp;
        if (gm.gameMode == GameMode.SURVIVAL)
        {
            gm.currentHP = CarriedHp();
        }
    }

    /// <summary>
    /// The player's HP as GameManager.currentHP keeps it. PlayerControl doubles currentHP when the
    /// HP booster is on, so it is kept halved then.
    /// </summary>
    public int CarriedHp()
    {
        return player.HP / (SingletonMono<GameManager>.I.BoostHp ? 2 : 1);
    }

    public void OnPause()
    {
        player.OnPause();
        npc.OnPause();
    }

    public void OnResume()
    {
        player.OnResume();
        npc.OnResume();
    }

    /// <summary>
    /// The player gets up at half HP and both fighters go back to idle and fight on, at most
    /// sMaxReborn times a battle.
    /// </summary>
    public void Reborn()
    {
        if (RebornCounter >= sMaxReborn)
            return;
        RebornCounter++;

        player.Reborn();
        // A task the AI was waiting on would move the NPC out of idle.
        npc.aiControl.ForceStopTask();
        player.StartFight();
        npc.StartFight();

        SingletonMono<CameraFxHandle>.I.ResetShow();
        SingletonMono<InGameGUI>.I.ShowAll();
    }

    /// <summary>
    /// Back to the main scene behind the main loading panel; GameManager shows its defaultViewIndex
    /// there.
    /// </summary>
    public void ChangeScene()
    {
        Time.timeScale = 1;
        SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
    }
}
