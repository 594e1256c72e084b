/*
 * Keeps the state of the current fight session: player and opponent fighter indices, map,
 * difficulty, mode, boosts and the list of opponents already beaten. Opponents are drawn at random
 * from the fighter config, skipping entries priced as coming soon, the player's own index and
 * anyone already cleared, and an AI level is then drawn for the current difficulty. The reset and
 * next-enemy methods update the cleared list and set defaultViewIndex, which OnSceneLoaded reads
 * to pick the view once the main scene loads. Zenie rewards come from the game mode config, scaled
 * by the cleared count in survival.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : SingletonMono<GameManager>
{
    // default fighter
    [HideInInspector] public int player = 0;
    [HideInInspector] public int npc;
    [HideInInspector] public int map;
    /// <summary>
    /// Obscured so the running bonus is not held as a plain int in memory; ClearToMenu and
    /// ClearToCustomView reset it to 0.
    /// </summary>
    [HideInInspector] public ObscuredInt totalBonus = 0;
    [HideInInspector] public int currentHP;

    [HideInInspector] public bool isWin;
    [HideInInspector] public bool isPrefectWin;

    [HideInInspector] public GameMode gameMode;
    [HideInInspector] public GameDifficult gameDifficult;
    /// <summary>
    /// View opened when the main scene finishes loading; see OnSceneLoaded.
    /// </summary>
    [HideInInspector] public ViewIndex defaultViewIndex;
    
    [HideInInspector] public bool BoostPower = false;
    public bool BoostHp = false;
    public bool BoostKi = false;


    /// <summary>
    /// Holds an AI record id, not a list index; GetEnemyAILevel and GetEnemyAiId both return it.
    /// </summary>
    private int _enemyAILevel;
    /// <summary>
    /// Fighter indices beaten in the current run. It is created in Awake, so Awake must run before
    /// any method that reads it; its count drives survival end and rewards.
    /// </summary>
    private List<int> cleardBotID;
    
    #region RANDOM OPPO AND MAP
    void RandomOpponent()
    {
        var totalConfig = ConfigDataManager.configFighter.records.Count;

        List<int> oppos = new List<int>();

        // Record positions serve as fighter ids, which is why i is compared with player and the
        // cleared list.
        for (int i = 0; i < totalConfig; i++)
        {
            if (ConfigDataManager.configFighter.records[i].price_type == CurrencyType.COMMING_SOON)
                continue;

            if (i == player)
                continue;

            if (cleardBotID.Contains(i))
                continue;

            oppos.Add(i);
        }

        // Integer Random.Range excludes its upper bound, so with candidates present the index
        // already lies in 0..Count-1; the clamps below only change it when the list is empty.
        var randomIndex = Random.Range(0, oppos.Count);

        if (randomIndex >= oppos.Count)
            randomIndex = oppos.Count - 1;

        if (randomIndex < 0)
            randomIndex = 0;

        npc = oppos[randomIndex];

        // Each new opponent also gets a fresh AI level for the current difficulty.
        RandomAiLevel();
    }
    void RandomAiLevel()
    {
        // The difficulty's numeric value selects the AI list; with three records the index is 0, 1
        // or 2, and that record's id is stored.
        var aiList = ConfigDataManager.configAI.GetAiLevel((int)gameDifficult);

        var index = Random.Range(0, aiList.Count);

        _enemyAILevel = aiList[index].id;
    }

    public void ResetNewMatch()
    {
        currentHP = 0;
        // Emptying the list first lets every eligible fighter except the player be drawn again.
        cleardBotID.Clear();

        RandomOpponent();
        RandomMap();
        defaultViewIndex = ViewIndex.PrepareFightView;
    }

    public void ResetMatchState()
    {
        currentHP = 0;
        cleardBotID.Clear();

        RandomOpponent();
        RandomMap();
        defaultViewIndex = ViewIndex.PrepareFightView;
    }

    public void NextEnemy()
    {
        // The beaten opponent is recorded before drawing, so the next pick excludes it.
        cleardBotID.Add(npc);
        RandomOpponent();
        RandomMap();
        defaultViewIndex = ViewIndex.PrepareFightView;
    }

    public void QueueNextEnemy()
    {
        cleardBotID.Add(npc);
        RandomOpponent();
        RandomMap();
        defaultViewIndex = ViewIndex.PrepareFightView;
    }

    /// <summary>
    /// Only chooses the view for the next main scene load; the callback then runs at once.
    /// </summary>
    public void GoToMenu(System.Action _callback)
    {
        defaultViewIndex = ViewIndex.MenuView;
        if (_callback != null)
            _callback();
    }

    public void ClearToMenu()
    {
        currentHP = 0;
        totalBonus = 0;
        cleardBotID.Clear();

        defaultViewIndex = ViewIndex.SelectModeView;
    }

    public void ClearToCustomView()
    {
        currentHP = 0;
        totalBonus = 0;
        cleardBotID.Clear();

        defaultViewIndex = ViewIndex.CustomView;
    }

    public void PlayerWin()
    {

    }
    public void PlayerLose()
    {

    }

    public void ClearRoundState()
    {

    }

    public void ReservedHook()
    {

    }

    #endregion

    #region RANDOM

    /// <summary>
    /// Unlike ResetNewMatch, keeps the current opponent, map and AI level.
    /// </summary>
    public void ResetVernusMatch()
    {
        currentHP = 0;
        cleardBotID.Clear();
        
        defaultViewIndex = ViewIndex.PrepareFightView;
    }

    public void ResetProgress()
    {
        currentHP = 0;
        cleardBotID.Clear();

        defaultViewIndex = ViewIndex.PrepareFightView;
    }

    /// <summary>
    /// Story and survival draw a new opponent, which redraws the AI level too; versus keeps the
    /// chosen opponent and redraws only the AI level; training draws nothing.
    /// </summary>
    public void PlayCurrentMode()
    {
        if (gameMode == GameMode.STORY)
        {
            RandomOpponent();
        }
        else if (gameMode == GameMode.VERSUS)
        {
            RandomAiLevel();
        }
        else if (gameMode == GameMode.SURVIVAL)
        {
            RandomOpponent();
        }
        else if (gameMode == GameMode.TRANING)
        {

        }
        ViewManager.SwitchView(ViewIndex.PrepareFightView);
    }
    /// <summary>
    /// Survival ends once the cleared list holds four opponents.
    /// </summary>
    public bool CheckEndSurvivalMode()
    {
        return (cleardBotID.Count == 4);
    }

    public bool IsDefeatedListFull()
    {
        return (cleardBotID.Count == 4);
    }

    public int GetEnemyAILevel()
    {
        return _enemyAILevel;
    }

    public int GetEnemyAiId()
    {
        return _enemyAILevel;
    }
    #endregion


    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == SceneIndex.MainScene)
        {
            // The callback hides the main menu loader's background after the switch.
            ViewManager.SwitchView(defaultViewIndex, () => SingletonMono<GlobalGUI>.I.loadMainMenu.HideBackground());
        }
    }

    public void OnPlay()
    {
        if (gameMode == GameMode.STORY)
        {
            RandomOpponent();
        }
        else if (gameMode == GameMode.VERSUS)
        {
            RandomAiLevel();
        }
        else if (gameMode == GameMode.SURVIVAL)
        {
            RandomOpponent();
        }
        else if (gameMode == GameMode.TRANING)
        {
            // Training turns off all three boosts before the fight.
            BoostPower = BoostHp = BoostKi = false;
        }
        ViewManager.SwitchView(ViewIndex.PrepareFightView);
    }

    public void RandomMap()
    {
        // The exclusive upper bound keeps map a valid record index whenever records exist.
        map = Random.Range(0, ConfigDataManager.configBattleMap.records.Count);
    }

    public void ReshuffleMap()
    {
        map = Random.Range(0, ConfigDataManager.configBattleMap.records.Count);
    }

    void Awake()
    {
        cleardBotID = new List<int>();

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void Init(System.Action _callback)
    {
        defaultViewIndex = ViewIndex.MenuView;
        if (_callback != null)
            _callback();
    }

    public int GetZenieReward()
    {
        // Each difficulty takes a block of four ids offset by the mode value, e.g. difficulty 1
        // and mode 2 give id 6.
        int mode = (int)gameMode;
        int diff = (int)gameDifficult;
        int id = diff * 4 + mode;
        var rewardRecord = ConfigDataManager.configGameMode.GetRecord(id);

        if (gameMode != GameMode.SURVIVAL)
            return rewardRecord.reward;
        else
        {
            int reward = 0;
            int defeated = cleardBotID.Count;
            // With a base reward of 100: three cleared give (6-2)*100 = 400, four give 600, two
            // give 200, one gives 50 by integer division, none gives 0.
            if (defeated > 2)
            {
                reward = (2 * defeated - 2) * rewardRecord.reward;
            }
            else if (defeated == 2)
            {
                reward = rewardRecord.reward * 2;
            }
            else if (defeated == 1)
            {
                reward = rewardRecord.reward / 2;
            }

            return reward;
        }

    }

    public int CalculateZenieReward()
    {
        int mode = (int)gameMode;
        int diff = (int)gameDifficult;
        // Same id layout and survival scaling as GetZenieReward.
        int id = diff * 4 + mode;
        var rewardRecord = ConfigDataManager.configGameMode.GetRecord(id);

        if (gameMode != GameMode.SURVIVAL)
            return rewardRecord.reward;
        else
        {
            int reward = 0;
            int defeated = cleardBotID.Count;
            if (defeated > 2)
            {
                reward = (2 * defeated - 2) * rewardRecord.reward;
            }
            else if (defeated == 2)
            {
                reward = rewardRecord.reward * 2;
            }
            else if (defeated == 1)
            {
                reward = rewardRecord.reward / 2;
            }

            return reward;
        }
    }
}
