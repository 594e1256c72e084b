/*
 * Checks config loading, save persistence across a restart, and GameManager's opponent draw and
 * survival payout by calling the managers directly instead of through host commands. Every setup
 * inits ConfigDataManager first, then DataManager, then GameManager, the same order StartGame
 * keeps. Restart drops the singletons, so anything read after it must have come back from storage.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : EngineTest
{
    [Fact]
    public void ConfigTablesLoadFromResourcesThenCallBack()
    {
        bool called = false;
        // Init takes a completion callback; the flag being set right after the call shows the
        // tables finished loading before Init returned.
        SingletonMono<ConfigDataManager>.I.Init(() => called = true);

        Assert.True(called);
        Assert.Equal(3, ConfigDataManager.configBattleMap.records.Count);
        Assert.Equal(12, ConfigDataManager.configGameMode.records.Count);
        Assert.Equal(0, ConfigDataManager.configFighter.GetRecord(0).unlock_price);
        Assert.NotEmpty(ConfigDataManager.configAI.records);
        Assert.NotEmpty(ConfigDataManager.configDailyMission.records);
    }

    [Fact]
    public void SavedProgressIsWhatAFreshStartReads()
    {
        SingletonMono<ConfigDataManager>.I.Init(null);
        DataManager data = SingletonMono<DataManager>.I;
        data.Init(null);
        Assert.True(data.firstLaunch);
        Assert.NotNull(data.saveData.iapPurchased);

        // 1234 zeni added, then 234 spent to unlock HIT, leaves 1000.
        data.AddZeni(1234);
        data.UnlockCharacterWithCost(CurrencyType.ZENI, 234, "HIT");
        Assert.Equal(1000, data.zeni);

        // NotSame below proves Restart made a new DataManager, so the 1000 zeni and HIT's unlock
        // can only come from the saved file.
        Restart();
        SingletonMono<ConfigDataManager>.I.Init(null);
        DataManager reloaded = SingletonMono<DataManager>.I;
        reloaded.Init(null);

        Assert.NotSame(data, reloaded);
        Assert.False(reloaded.firstLaunch);
        Assert.Equal(1000, reloaded.zeni);
        Assert.True(reloaded.IsUnlockCharacter("HIT"));
    }
}

public class GameManagerTests : EngineTest
{
    /// <summary>
    /// Boots the three managers in dependency order and returns the ready GameManager.
    /// </summary>
    private GameManager StartGame()
    {
        SingletonMono<ConfigDataManager>.I.Init(null);
        SingletonMono<DataManager>.I.Init(null);
        GameManager game = SingletonMono<GameManager>.I;
        game.Init(null);
        return game;
    }

    [Fact]
    public void DrawnOpponentIsNeverThePlayerComingSoonOrBeaten()
    {
        GameManager game = StartGame();
        game.player = 1;
        game.gameMode = GameMode.SURVIVAL;
        // The opponent draw is random, so twenty matches of four fights each give many chances for
        // a repeat, for the player's own fighter, or for a coming-soon fighter to show up.
        for (int round = 0; round < 20; round++)
        {
            game.ResetNewMatch();
            var beaten = new List<int>();
            for (int fight = 0; fight < 4; fight++)
            {
                Assert.NotEqual(game.player, game.npc);
                Assert.NotEqual(CurrencyType.COMMING_SOON, ConfigDataManager.configFighter.records[game.npc].price_type);
                Assert.DoesNotContain(game.npc, beaten);
                beaten.Add(game.npc);
                game.NextEnemy();
            }
        }
    }

    [Fact]
    public void SurvivalRewardScalesWithDefeats()
    {
        GameManager game = StartGame();
        game.gameMode = GameMode.SURVIVAL;
        game.gameDifficult = GameDifficult.MEDIUM;
        game.ResetNewMatch();
        // Mode records are laid out four per difficulty, so the index is difficulty * 4 + mode;
        // with MEDIUM as 1 and SURVIVAL as 2 this reads record 6.
        int baseReward = ConfigDataManager.configGameMode.GetRecord((int)GameDifficult.MEDIUM * 4 + (int)GameMode.SURVIVAL).reward;

        // Survival pays by fights won so far: none pays 0, one pays half the base, then two, four
        // and six times the base.
        var expected = new[] { 0, baseReward / 2, baseReward * 2, baseReward * 4, baseReward * 6 };
        for (int defeats = 0; defeats <= 4; defeats++)
        {
            Assert.Equal(expected[defeats], game.GetZenieReward());
            game.NextEnemy();
        }

        // Versus pays the flat base of its own record, whatever the defeat count left from the
        // survival run.
        game.gameMode = GameMode.VERSUS;
        Assert.Equal(ConfigDataManager.configGameMode.GetRecord((int)GameDifficult.MEDIUM * 4 + (int)GameMode.VERSUS).reward, game.GetZenieReward());
    }
}
