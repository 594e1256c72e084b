/*
 * Drives whole fights through the example host: each test boots to mode select, picks a mode and
 * difficulty, passes the booster dialog and waits until both fighters stand. It then steers the
 * player by key commands or HUD handlers and reads state, HP, KI and views back from the scene.
 * Accessors look the managers and fighters up again on every use because each fight builds new
 * objects. Many tests turn off the NPC's component so only the player acts, and each one ends by
 * checking that the engine caught no exceptions.
 */
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The fight jobs, each driven through the example host's commands.</summary>
public class FightTests : EngineTest
{
    private static DataManager Data { get { return SingletonMono<DataManager>.I; } }
    private static GameManager Game { get { return SingletonMono<GameManager>.I; } }
    /// <summary>
    /// Found again on each call; it is null between fights, which NextFight relies on.
    /// </summary>
    private static InGameManager Fight { get { return Object.FindObjectOfType<InGameManager>(); } }
    private static PlayerControl P { get { return Fight.player; } }
    private static NpcControl Npc { get { return Fight.npc; } }
    private static View Current { get { return Object.FindObjectOfType<ViewManager>().currentView; } }
    private static RewardView Reward { get { return Object.FindObjectOfType<RewardView>(); } }

    /// <summary>
    /// Feeds each host command in order; "wait" and "key" lines advance frames, while handler lines
    /// call the named UI method.
    /// </summary>
    private static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Host.Execute(line);
    }

    // Boots as a new process would, to mode select, then Go.
    private static void StartFight(int mode, int difficulty = 0, System.Action inDialog = null)
    {
        // Static fields outlive a host boot within one process, so the first-launch flag and
        // cached casino rewards are reset by reflection so that each test starts as a fresh
        // launch.
        typeof(MenuView).GetField("isFirstLaunch", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        typeof(CasinoView).GetField("rewardDatas", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Host.Boot();
        // Three seconds lets the menu settle before the start button opens mode select.
        Run("wait 3", "MenuView.OnStartGame", "wait 1");
        Go(mode, difficulty, inDialog);
    }

    // From mode select: the mode (0 story .. 3 training) and difficulty, inDialog in the booster
    // dialog (none in training), then frames until both fighters stand.
    private static void Go(int mode, int difficulty = 0, System.Action inDialog = null)
    {
        InGameManager old = Fight;
        // Each OnDifficultChange steps the difficulty once, so difficulty 2 means two taps.
        for (int i = 0; i < difficulty; i++)
            Run("SelectModeView.OnDifficultChange");
        Run("SelectModeView.OnSelectMode " + mode, "SelectModeView.OnGo", "wait 2", "ArcadeView.OnFight", "wait 1");
        // Training opens no booster dialog, so inDialog and OnNext apply only to the other modes.
        if (mode != (int)GameMode.TRANING)
        {
            if (inDialog != null)
                inDialog();
            Run("BoosterDialog.OnNext");
        }
        // Passing the fight that existed before Go keeps NextFight from accepting a fight left
        // over from an earlier round.
        NextFight(old);
    }

    // Runs frames until a fight other than that one has both fighters, then one more.
    private static void NextFight(InGameManager old)
    {
        // Gives up after 300 frames; it stops once a fight exists, is not the old one, and has its
        // NPC.
        for (int i = 0; i < 300 && (Fight == null || Fight == old || Npc == null); i++)
            Host.Frame();
        Host.Frame();
    }

    // The player falls; the result shows after the end-of-fight pause.
    private static void Lose()
    {
        // Dropping HP to zero starts the fall; 2.5 seconds covers the pause before the result
        // view.
        P.HP = 0;
        Run("wait 2.5");
    }

    // Raises the skeleton's "Hit" event on the fighter's current animation, then runs a frame.
    private static void RaiseHit(BaseCharacter f)
    {
        // Raising the event directly lands the hit at once instead of waiting for the clip to
        // reach its own event time.
        f.GetComponentInChildren<SkeletonAnimation>().state.RaiseEvent("Hit");
        Host.Frame();
    }

    // The aura effects that the fighter's FighterEffectSpam shows.
    private static List<Transform> Auras(BaseCharacter f)
    {
        // Reads the private aura list so that tests can tell whether the charge aura is shown.
        return (List<Transform>)typeof(FighterEffectSpam).GetField("activeAuraEffects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f.effectSpam);
    }

    [Fact]
    public void BattleStartsWithBothFightersOnTheHubs()
    {
        StartFight(1);
        // The screen dump lists the player first at -250,40 with full HP and 50 KI, then the NPC.
        Assert.Contains("\nfighter: Player_ROOKIE IdleStateID HP 600 KI 50 at -250,40\nfighter: NPC_", Host.Screen());
        Assert.Same(Npc, P._oppenent);
        Assert.Same(P, Npc._oppenent);
        InGameGUI gui = Object.FindObjectOfType<InGameGUI>();
        Assert.Equal(1f, gui.p1Hub.IMG_HP.fillAmount);
        Assert.Equal(1f, gui.p2Hub.IMG_HP.fillAmount);
        Assert.Equal("50%", gui.p1Hub.TXT_KI.text);
        Assert.Equal((int)Npc.KI + "%", gui.p2Hub.TXT_KI.text);
        // The AI's private record has to be the one for the enemy AI level that GameManager picked
        // for this match.
        object record = typeof(AIControl).GetField("configAIRecord", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Npc.aiControl);
        Assert.Same(ConfigDataManager.configAI.GetRecord(Game.GetEnemyAILevel()), record);
        Host.Wait(0.5f);
        // Half a second in, the battle loading overlay is gone.
        Assert.False(SingletonMono<GlobalGUI>.I.loadBattle.gameObject.activeSelf);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void PlayerKeysMoveAttackShootBlockChargeAndCounter()
    {
        StartFight(1);
        Npc.enabled = false; // the AI waits: only the keys act
        float x = P.transform.position.x;
        // Holding the right arrow for half a second must carry the player more than 30 units and
        // keep it in the move state while the key is held.
        Run("key RightArrow 0.5");
        Assert.Equal(StateID.MoveStateID, P.stateID);
        Assert.True(P.transform.position.x > x + 30);
        Run("wait 0.1");
        Assert.Equal(StateID.IdleStateID, P.stateID);

        P.currentPowerData.atkData[0].friction = 4000f; // the lunge stops within moveTime, it does not turn back
        x = P.transform.position.x;
        Run("key J 0.1");
        Assert.Equal(StateID.AtkComboStateID, P.stateID);
        Run("wait 0.5");
        Assert.Equal(StateID.IdleStateID, P.stateID);
        Assert.True(P.transform.position.x > x);

        Run("key K 0.1");
        Assert.Equal(StateID.NormalMoveStateID, P.stateID);
        // The ki blast on K costs 10 of the starting 50 KI.
        Assert.Equal(40f, (float)P.KI);
        Run("wait 1.2");
        // The blast reaches the NPC within 1.2 seconds: 600 - 15 = 585.
        Assert.Equal(585, (int)Npc.HP);
        Assert.Equal(StateID.IdleStateID, P.stateID);

        Run("key I 0.2");
        Assert.Equal(StateID.BlockStateID, P.stateID);
        Run("wait 0.1", "key L 1");
        Assert.Equal(StateID.ChargeEnergyStateID, P.stateID);
        // Holding L for one second charges KI from 40 to somewhere between 58 and 60.
        Assert.InRange((float)P.KI, 58f, 60f);
        Run("wait 0.1");
        Assert.Equal(StateID.IdleStateID, P.stateID);
        // A short charge followed quickly by block enters the counter state.
        Run("key L 0.2", "key I 0.05");
        Assert.Equal(StateID.CounterStateID, P.stateID);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void OpponentApproachesAttacksBlocksFiresAndRecovers()
    {
        // Mode 1 with two difficulty taps, so the AI runs at the highest level reached by
        // stepping.
        StartFight(1, 2);
        HashSet<StateID> left = new HashSet<StateID>();
        StateID[] wanted = { StateID.MoveStateID, StateID.AtkComboStateID, StateID.SuperMoveStateID, StateID.CounterStateID, StateID.BlockStateID, StateID.HitNormalStateID };
        StateID last = Npc.stateID;
        int stretch = 0;
        // The player fires every second until the AI has blocked and been hit, then lets it act (its
        // rolls come from the seeded Random); both are kept going.
        for (int i = 0; i < 2700 && left.Count < wanted.Length; i++)
        {
            bool provoke = !left.Contains(StateID.BlockStateID) || !left.Contains(StateID.HitNormalStateID);
            // A blast every 30th iteration, only until block and hit have both been seen; the
            // other iterations advance one frame.
            Run(provoke && i % 30 == 0 ? "key K 0.1" : "wait 0");
            // Counts the frames the NPC has spent in its current state.
            stretch = Npc.stateID == last ? stretch + 1 : 0;
            if (Npc.stateID != last && Npc.stateID != StateID.HitNormalStateID && System.Array.IndexOf(wanted, last) >= 0)
                left.Add(last); // left on its own, not knocked out by a blast
            last = Npc.stateID;
            // Only idle and charging may last 120 frames or more; any other state held that long
            // is taken to be stuck.
            Assert.True(stretch < 120 || last == StateID.IdleStateID || last == StateID.ChargeEnergyStateID, last + " does not end");
            // Both fighters are floored at 100 HP and the player's KI is refilled, so the fight
            // never ends and the player can keep firing.
            Npc.HP = System.Math.Max(Npc.HP, 100);
            P.HP = System.Math.Max(P.HP, 100);
            P.KI = 50f;
        }
        Assert.Equal(wanted.Length, left.Count);

        // From the player's left the AI walks forward: its move clip plays and leaves dust.
        Npc.aiControl.ForceStopTask();
        P.transform.position = new Vector3(250f, 40f, 0f);
        Npc.transform.position = new Vector3(-250f, 40f, 0f);
        Npc.aiControl.EndCurrentTask();
        Npc.aiControl.currentTask = TaskIndex.WantToAtk;
        Run("wait 0.3");
        Assert.Equal(StateID.MoveStateID, Npc.stateID);
        Assert.Equal("Move_Forward", Npc.GetComponentInChildren<SkeletonAnimation>().AnimationName);
        Assert.Contains(Engine.FindAll(typeof(AutoDestroyFX)), fx => fx.name.StartsWith("moveFXPrefab") && fx.gameObject.activeInHierarchy);

        Run("key UpArrow 3"); // the player hovers: the AI follows it up
        float closest = 1000f;
        // The frame runs in the loop's step, so 450 frames are sampled for the closest distance
        // between the fighters.
        for (int i = 0; i < 450; i++, Host.Frame())
            closest = System.Math.Min(closest, Vector3.Distance(P.transform.position, Npc.transform.position));
        Assert.InRange(closest, 0f, 200f);

        // From afar, firing tasks (a second ki blast, then the beam): each flies and hurts the player, then ends.
        foreach (TaskIndex task in new[] { TaskIndex.WantToNormalMove, TaskIndex.WantToNormalMove, TaskIndex.WantToUltimateMove })
        {
            Run("wait 2");
            Npc.aiControl.ForceStopTask();
            Npc.aiControl.EndCurrentTask();
            Npc.transform.position = new Vector3(250f, 40f, 0f);
            Npc.KI = task == TaskIndex.WantToNormalMove ? 10f : 50f; // enough for one
            Npc.aiControl.currentTask = task;
            // The player's HP before the shot; it must drop within the next four seconds.
            int hp = P.HP;
            Run("wait 0.1");
            StateID firing = Npc.stateID;
            // Both ki-blast tasks must fire a normal move, and the ultimate task must fire the
            // ultimate.
            Assert.Equal(task == TaskIndex.WantToNormalMove ? StateID.NormalMoveStateID : StateID.UltimateMoveStateID, firing);
            if (task == TaskIndex.WantToUltimateMove)
            {
                Assert.True(Npc.canBeDashAtk); // charging: open to a dash attack
                Run("wait 1.5");
                Assert.Equal(firing, Npc.stateID);
                Assert.False(Npc.canBeDashAtk); // the beam is out (chargeEnergyTime 1): no longer
            }
            Run("wait 4");
            Assert.True(P.HP < hp);
            // After four more seconds the NPC must have left its firing state.
            Assert.NotEqual(firing, Npc.stateID);
        }
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void SkeletonHitEventLandsTheMeleeHitOnTheOpponentOnlyThenDash()
    {
        StartFight(1);
        Npc.enabled = false;
        Run("key J 0.1");
        RaiseHit(P); // out of reach: its own hitbox must not count
        // The player's attack collider is on, yet the NPC's HP is unchanged because it was out of
        // reach.
        Assert.True(P.transform.Find("BODY/ATK_COLLIDER").gameObject.activeSelf);
        Assert.Equal(600, (int)Npc.HP);
        Run("wait 0.5");

        Npc.transform.position = P.transform.position + new Vector3(120f, 0f, 0f);
        Run("key J 0.1");
        RaiseHit(P);
        // With the NPC 120 units ahead the hit lands: 600 - 20 = 580, and it staggers into the
        // hard-hit state.
        Assert.Equal(580, (int)Npc.HP);
        Assert.Equal(StateID.HitHardStateID, Npc.stateID);
        float x = Npc.transform.position.x;
        Npc.enabled = true; // the hit's reaction runs for a while: it pushes the NPC away
        Run("wait 0.3");
        Npc.enabled = false;
        Assert.InRange(Npc.transform.position.x - x, 30f, 45f); // pushForce 250, friction 5
        Run("wait 0.5");
        // Only the second combo landed, and KI went from 50 to 55.
        Assert.Equal(55f, (float)P.KI);
        Assert.Equal(600, (int)P.HP);

        Npc.transform.position += new Vector3(200f, 0f, 0f); // still reeling: the teleport reaches it
        Run("key Space 0.1", "wait 0.3");
        // The dash ends about 20 units from the NPC and costs 20 KI, 55 down to 35.
        Assert.InRange(Vector3.Distance(P.transform.position, Npc.transform.position), 19f, 21f);
        Assert.Equal(35f, (float)P.KI);
        Npc.enabled = true;
        Run("wait 1");
        Assert.NotEqual(StateID.HitHardStateID, Npc.stateID); // the hit is over
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void UltimateFromTheHudCostsKiLaunchesTheBeamAfterItsChargeThenEnds()
    {
        StartFight(1);
        Npc.enabled = false;
        P.KI = 40f;
        Run("InGameGUI.OnUltimateMove");
        // OnUltimateMove needs at least 50 KI; with 40 it changes neither state nor KI.
        Assert.Equal(StateID.IdleStateID, P.stateID); // below kiCost: nothing
        Assert.Equal(40f, (float)P.KI);

        P.KI = 50f;
        Run("InGameGUI.OnUltimateMove");
        Assert.Equal(StateID.UltimateMoveStateID, P.stateID);
        // With exactly 50 the ultimate starts and spends all of it.
        Assert.Equal(0f, (float)P.KI);
        Run("wait 1.9"); // from -1 to chargeEnergyTime (1)
        // No beam object exists until the charge time has passed.
        Assert.Null(Object.FindObjectOfType<Kameha>());
        Run("wait 0.2");
        Assert.NotNull(Object.FindObjectOfType<Kameha>());
        Assert.False(P.canBeDashAtk); // the charge window is over
        Run("wait 1");
        // The beam has already hurt the NPC a second after it appeared.
        Assert.True(Npc.HP < 600);
        Run("wait 0.6");
        Assert.Equal(StateID.UltimateMoveStateID, P.stateID);
        Run("wait 0.3"); // past endTime (3)
        Assert.Equal(StateID.IdleStateID, P.stateID);
        // 100 damage in total, from 600 down to 500.
        Assert.Equal(500, (int)Npc.HP); // five ticks of 8, then 60
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void SuperMoveFromTheHudEndsAfterMoveTimeOrAfterEndAtkTimeFromItsHit()
    {
        StartFight(1);
        Npc.enabled = false;
        Run("InGameGUI.OnSuperMove", "wait 0.5");
        Assert.Equal(StateID.SuperMoveStateID, P.stateID);
        Run("wait 0.2"); // past moveTime (0.6), no hit
        Assert.Equal(StateID.IdleStateID, P.stateID);

        Npc.transform.position = P.transform.position + new Vector3(120f, 0f, 0f);
        Run("InGameGUI.OnSuperMove", "wait 0.3");
        RaiseHit(P);
        // The super move's hit takes 10 HP, 600 down to 590.
        Assert.Equal(590, (int)Npc.HP);
        Run("wait 0.4"); // past moveTime: the hit holds the strike
        Assert.Equal(StateID.SuperMoveStateID, P.stateID);
        Run("wait 0.2"); // past endAtkTime (0.5) from the hit
        Assert.Equal(StateID.IdleStateID, P.stateID);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void SecondChargeShowsTheAuraAgainAndATriggeredCounterPushesUntilCounterTime()
    {
        StartFight(1);
        // Two rounds show that the aura is shown again on a second charge after the first one
        // cleared it.
        for (int i = 0; i < 2; i++)
        {
            Run("key L 0.3");
            Assert.NotEmpty(Auras(P));
            Run("wait 0.1");
            Assert.Empty(Auras(P));
        }
        for (int i = 0; i < 2; i++)
        {
            // Forcing the charge state directly, and then idle, checks that the aura follows the
            // state change itself.
            Npc.KI = 0f;
            Npc.ChangeState(Npc.chargeEnergyState);
            Run("wait 0.1");
            Assert.NotEmpty(Auras(Npc));
            Npc.ChangeState(Npc.idleState);
            Assert.Empty(Auras(Npc));
        }

        Npc.transform.position = P.transform.position + new Vector3(120f, 0f, 0f);
        // With the NPC set to counter and in reach, the player's hit is turned back on the player.
        Npc.ChangeState(Npc.counterState);
        Run("key J 0.1");
        RaiseHit(P);
        Assert.Equal(StateID.CounterStateID, Npc.stateID);
        Assert.Equal(StateID.HitHardStateID, P.stateID); // countered
        Run("wait 0.4");
        Assert.Equal(StateID.CounterStateID, Npc.stateID);
        Run("wait 0.2"); // past counterTime (0.5)
        Assert.NotEqual(StateID.CounterStateID, Npc.stateID);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void WinPaysTheModeRewardPerfectBonusAndGoldBuffOnClaim()
    {
        // Mode 1 with one difficulty tap: versus on medium.
        StartFight(1, 1);
        Data.saveData.buffgold = true;
        Npc.enabled = false;
        // 10 HP, so one 15-damage blast wins with the player untouched, which earns the perfect
        // bonus.
        Npc.HP = 10;
        Run("key K 0.1", "wait 4");
        Assert.IsType<RewardView>(Current);
        Assert.Equal("YOU WIN", Reward.LBL_TITLE.text);
        Assert.Equal("x40", Reward.LBL_REWARD.text); // versus, medium: 20, doubled
        Assert.Equal("x10", Reward.LBL_BONUS.text); // perfect: 5, doubled
        Assert.Equal(1, Data.GetDailyMission(1).number); // a versus play counts for its mission
        int zeni = Data.zeni;
        Run("RewardView.OnClaim", "wait 3");
        // Claiming pays 40 + 10 = 50 zeni in all.
        Assert.Equal(zeni + 50, Data.zeni);
        Assert.IsType<SelectModeView>(Current);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void LossOffersRevivesThenReplayKeepsTheOpponentAndMainMenuLeaves()
    {
        StartFight(1);
        int foe = Game.npc;
        Lose();
        Assert.Equal("DEFEAT", Reward.LBL_TITLE.text);
        Run("RewardView.OnReborn");
        // Reviving by ad fails with this message because no ad is filled.
        Assert.Equal("Ads not available! Please come back later!", ((MessageDialog)DialogManager.CurrentDialog()).LBL_MSG.text);
        Run("MessageDialog.OnOK", "RewardView.OnRebornDiamond");
        Assert.Equal("Don't have enought diamond!!", ((MessageDialog)DialogManager.CurrentDialog()).LBL_MSG.text);
        // Five diamonds are exactly enough; the diamond revive spends them all.
        Data.AddDiamond(5);
        Run("MessageDialog.OnOK", "RewardView.OnRebornDiamond");
        Assert.Equal(0, Data.diamond);
        // The revived player gets back half of the full 600 HP and the fight resumes with no view
        // shown.
        Assert.Equal(300, (int)P.HP);
        Assert.Equal(StateID.IdleStateID, P.stateID);
        Assert.Equal(ViewIndex.EmptyView, Current.viewID);

        Lose();
        // After a second loss in the same fight the diamond revive is no longer offered.
        Assert.False(Reward.BTN_REBORN_DIAMOND.activeSelf);
        InGameManager old = Fight;
        Run("RewardView.OnReplay");
        NextFight(old);
        // Replay keeps the same opponent and restores full HP.
        Assert.Equal(foe, Game.npc);
        Assert.Equal(600, (int)P.HP);

        Lose();
        Run("RewardView.OnMainMenu", "wait 3");
        Assert.IsType<SelectModeView>(Current);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void SurvivalCarriesHpThroughFiveFightsThenPaysByDefeats()
    {
        StartFight(2);
        // Survival carries HP from fight to fight, so the 100 set here must still be there at the
        // start of every later fight.
        P.HP = 100;
        HashSet<int> foes = new HashSet<int>();
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(100, (int)P.HP);
            foes.Add(Game.npc);
            InGameManager old = Fight;
            // Zero ends the fight; the extra drop to -15 checks that hurting a fallen fighter does
            // not break the advance to the next fight.
            Npc.HP = 0;
            Npc.HP = -15; // a blast still in flight hits the fallen foe
            // The fifth fight is the last, so there is no new fight to wait for.
            if (i < 4)
                NextFight(old);
        }
        Run("wait 2.5");
        // Five different opponents, none of them drawn twice.
        Assert.Equal(5, foes.Count);
        Assert.Equal("YOU WIN", Reward.LBL_TITLE.text);
        Assert.Equal("x66", Reward.LBL_REWARD.text); // (2 * 4 - 2) * 11
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void TrainingTakesNoDamageAndNoBoosters()
    {
        StartFight(1, 0, () =>
        {
            // Two HP boosters in stock; using one leaves one, and training must not spend it.
            Data.saveData.boostHp = 2;
            Run("BoosterDialog.AdsBoost 1");
        });
        // Leaves the boosted fight through the pause menu to get back to mode select.
        Run("InGameGUI.OnPause", "PauseView.OnExit", "wait 3");
        Go(3); // no booster dialog, and the boosted fight before must not carry over
        Assert.Equal(1, Data.saveData.boostHp);
        Assert.Equal(600, (int)P.HP);
        Run("key K 0.1", "wait 1.2");
        // The blast still knocks the training NPC back, yet both its HP and the player's stay
        // full; only the KI cost applies.
        Assert.Equal(StateID.HitNormalStateID, Npc.stateID);
        Assert.Equal(600, (int)Npc.HP);
        Assert.Equal(40f, (float)P.KI);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void PauseStopsTimeThenHelpResumeAndExit()
    {
        StartFight(1);
        Run("wait 1", "InGameGUI.OnPause");
        // Pausing sets the time scale to zero.
        Assert.Equal(0f, Time.timeScale);
        Assert.IsType<PauseView>(Current);
        string frozen = Host.Screen();
        // Keys and waits while paused must leave the screen dump exactly as it was.
        Run("key RightArrow 1", "wait 1");
        Assert.Equal(frozen, Host.Screen());

        Run("PauseView.OnHelp", "wait 0.5");
        Assert.Equal(ViewIndex.HelpView, Current.viewID);
        Run("InfoView.OnBack", "wait 0.5");
        Assert.IsType<PauseView>(Current);
        Run("PauseView.OnResume", "wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(ViewIndex.EmptyView, Current.viewID);

        // Exiting from pause must restore the time scale before going back to mode select.
        Run("InGameGUI.OnPause", "PauseView.OnExit", "wait 3");
        Assert.Equal(1f, Time.timeScale);
        Assert.IsType<SelectModeView>(Current);
        Assert.Empty(Engine.caughtExceptions);
    }

    [Fact]
    public void BoostersRaiseDamageHpAndKi()
    {
        StartFight(1, 0, () =>
        {
            // One booster of each kind in stock; each AdsBoost spends its stock, so all three
            // reach zero below.
            Data.saveData.boostPower = Data.saveData.boostHp = Data.saveData.boostKi = 1;
            Run("BoosterDialog.AdsBoost 0", "BoosterDialog.AdsBoost 1", "BoosterDialog.AdsBoost 2");
        });
        Assert.Equal(0, Data.saveData.boostPower + Data.saveData.boostHp + Data.saveData.boostKi);
        // The HP booster raises 600 to 900 and the KI booster raises 50 to 100.
        Assert.Equal(900, (int)P.HP);
        Assert.Equal(100f, (float)P.KI);
        Npc.enabled = false;
        Run("key K 0.1", "wait 1.2");
        Assert.Equal(580, (int)Npc.HP); // 15 * 1.3, rounded
        Assert.Empty(Engine.caughtExceptions);
    }
}
