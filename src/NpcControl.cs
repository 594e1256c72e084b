/*
 * Drives the computer-controlled fighter. It builds its transforms, components and state objects,
 * then each frame runs the current state and lets it choose the next. Incoming hits are routed by
 * hit type into block, counter or hit-reaction branches that lower HP and enter or reload a hit
 * state. Outgoing hits choose effects and sounds from the opponent's state and then pass the hit
 * on to the opponent. Stats come from per-level power data. StartFight relies on InitFighter
 * having replaced the null current state, and an AIControl on the same object receives alerts and
 * is reset every frame.
 */
using DG.Tweening;
using FIMSpace.Basics;
using UnityEngine;

public class NpcControl : BaseCharacter
{
    public NPCIdleState idleState;
    public NPCMoveState moveState;
    /// <summary>
    /// InitState allocates six slots but only creates and loads indices 0 to 3, so entries 4 and 5
    /// stay null.
    /// </summary>
    public NPCAtkComboState[] atkComboState;
    private int currentAtkIndex;
    public NPCDashState dashState;
    public NPCBlockState blockState;
    public NPCCounterState counterState;
    public NPCChargeEnergyState chargeEnergyState;
    public NPCNormalMoveState normalMoveState;
    public NPCUltimateMoveState ultimateMoveState;
    public NPCSuperMoveState superMoveState;
    public NPCHitNormalState hitNormalState;
    public NPCHitHardState hitHardState;
    public NPCDeadState deadState;
    public NPCWinState winState;

    [HideInInspector]
    public AIControl aiControl;

    public override void InitFighter(CharacterInfo[] _lvPowerInfo)
    {
        // In training mode GetHit returns before touching HP, so this fighter takes no damage.
        TrainingMode = SingletonMono<GameManager>.I.gameMode == GameMode.TRANING;

        PowerDataList = _lvPowerInfo;
        // This fighter always reports to the second player's hub.
        hub = SingletonMono<InGameGUI>.I.p2Hub;

        aiControl = GetComponent<AIControl>();
        aiControl.InitData();

        // InitTransform reads currentPowerData, so PowerDataList must be assigned first. InitState
        // must come after it because LoadLevelPower uses the animator and effectSpam that
        // InitTransform fetches.
        InitTransform();
        InitState();
    }

    public override void StartFight()
    {
        ChangeState(idleState);
        // BodyTransform must carry a BoxCollider2D; its size is passed to the effect spawner.
        effectSpam.SetBodySize(BodyTransform.GetComponent<BoxCollider2D>().size);
    }

    private void OnGetHitNormal(HitData hit, Vector3 position)
    {
        // A hit taken while blocking does no damage; only the block state is restarted.
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            HitData counterHit = GetHitData(HitDataIndexName.COUNTER);
            _oppenent.OnGetHit(counterHit, Vector3.zero);
            currentState.ReloadState(null);
            if (counterHit.hitFx != null)
            {
                var counterFx = effectSpam.SpawnPrefab(counterHit.hitFx);
                counterFx.position = position + GetOpDirection();
            }
        }
        else if (currentState.ID == StateID.HitNormalStateID)
        {
            GetHit(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState(null);
        }
        else
        {

            GetHit(hit.dame);
            hitNormalState.hitData = hit;
            ChangeState(hitNormalState);
        }
    }
    /// <summary>
    /// Same branching as OnGetHitNormal but with the hard hit state, and a successful counter
    /// spawns no effect.
    /// </summary>
    private void OnGetHitHard(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            HitData counterHit = GetHitData(HitDataIndexName.COUNTER);
            _oppenent.OnGetHit(counterHit, Vector3.zero);
            currentState.ReloadState(null);
        }
        else if (currentState.ID == StateID.HitHardStateID)
        {
            GetHit(hit.dame);
            hitHardState.hitData = hit;
            hitHardState.ReloadState(null);
        }
        else
        {
            GetHit(hit.dame);
            hitHardState.hitData = hit;
            ChangeState(hitHardState);
        }
    }

    public void LoadLevelPower()
    {
        
        // KI starts at half its maximum, e.g. maxKI 100 gives KI 50.
        ChangeSkin(currentPowerData.animatorController);

        MaxKi = currentPowerData.maxKI;
        KI = MaxKi / 2f;

        // Health starts at the level's maxHP, e.g. maxHP 1000 gives MaxHp and HP of 1000.
        MaxHp = currentPowerData.maxHP;
        HP = MaxHp;

        Defense = currentPowerData.def;

        LoadStateData();
    }

    public void PowerUpLevel()
    {
        PowerLevel++;
        if (PowerLevel < PowerDataList.Length)
        {
            // The skin is only swapped when the animator controller name differs between the two
            // levels.
            if (!previousPowerData.animatorController.Equals(currentPowerData.animatorController))
            {
                ChangeSkin(currentPowerData.animatorController);
            }

            MaxKi = currentPowerData.maxKI;
            KI = KI;

            MaxHp = currentPowerData.maxHP;
            // HP grows by the rise in max HP rather than being refilled, e.g. HP 400 with max
            // going from 1000 to 1200 gives HP 600.
            HP += (MaxHp - previousPowerData.maxHP);

            Defense = currentPowerData.def;

            LoadStateData();

            audioHandle.LoadAudio(currentPowerData.soundData);
        }
        else
        {
            // Past the last level the counter is pulled back, e.g. with 3 entries level 3 returns
            // to 2 and no stats change.
            PowerLevel = PowerDataList.Length - 1;
        }
    }

    private void ChangeSkin(string value)
    {
        animator.ChangeSkin(value);
    }

    void Update()
    {
        // The state runs first, then picks its next state. Only after both does the AI's alert
        // data get reset.
        currentState.ExcuseState();
        currentState.CheckNextState();
        aiControl.ResetAlertData();
    }

    /// <summary>
    /// Which side the opponent is on sets the x scale sign and isFacingRight. On the ground the
    /// right axis stays Vector3.right so only the scale flip turns the body. In the air the body
    /// also tilts toward the opponent. On the left side the vector is reversed because the -1 scale
    /// already mirrors it.
    /// </summary>
    public void UpdateFacingEnemy()
    {
        Vector3 direction;

        Vector3 objetPos = _oppenent._trans.position;
        if (objetPos.x > _trans.position.x)
        {
            isFacingRight = true;
            BodyTransform.localScale = new Vector3(1f, 1f, 1f);
            if (moveHandler.isGrounded)
            {
                direction = Vector3.right;
            }
            else
            {
                direction = (_oppenent._trans.position - _trans.position);
                direction.Normalize();
            }
        }
        else
        {
            isFacingRight = false;
            BodyTransform.localScale = new Vector3(-1f, 1f, 1f);
            if (moveHandler.isGrounded)
            {
                direction = Vector3.right;
            }
            else
            {
                direction = _trans.position - _oppenent._trans.position;
                direction.Normalize();
            }
        }

        BodyTransform.right = direction;
    }

    

    // update hướng nhìn, cho phép hướng nhìn bị thay đổi khi state mới bắt đầu
    public void ForceFacingEnemy()
    {
        // Unlike UpdateFacingEnemy, this tilts toward the opponent even on the ground and leaves
        // isFacingRight unchanged.
        Vector3 direction;

        Vector3 objetPos = _oppenent._trans.position;
        if (objetPos.x > _trans.position.x)
        {
            BodyTransform.localScale = new Vector3(1f, 1f, 1f);
            direction = _oppenent._trans.position - _trans.position;
        }
        else
        {
            BodyTransform.localScale = new Vector3(-1f, 1f,1f);
            direction = _trans.position - _oppenent._trans.position;
        }

        direction.Normalize();

        BodyTransform.right = direction;
    }

    public void StopFacingEnemy()
    {
        BodyTransform.right = Vector3.right;
    }

    private void OnGetHitBroken(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.HitNormalStateID)
        {
            GetHit(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState(null);
        }
        else
        {
            GetHit(hit.dame);
            hitNormalState.hitData = hit;
            ChangeState(hitNormalState);
        }
    }

    public void ChangeState(BasicState nextState)
    {
        // Once DeadFlag is set, no transition happens, so the current state is kept.
        if (DeadFlag) return;
        currentState.ExitState();
        currentState = nextState;

        currentState.EnterState();
    }

    public void SetAtkIndex(int index)
    {
        currentAtkIndex = index;
    }

    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        // SpawnTransform is a child of the body, so the offset is in body space and its x mirrors
        // with facing, e.g. offset (2,0,0) lands left of the body when scale x is -1.
        SpawnTransform.localPosition = offset;

        return SpawnTransform.position;
    }

    // Tính toán hướng của skill
    public Vector3 GetSkillDirection()
    {
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    public Vector3 GetOpDirection()
    {
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    /// <summary>
    /// A super move landing on an opponent in its combo state returns here, so the opponent
    /// receives nothing from this hit.
    /// </summary>
    public override void hitOpponent(Vector3 position)
    {
        //current hit ID 
        if (stateID == StateID.SuperMoveStateID && _oppenent.stateID == StateID.AtkComboStateID)
        {
            // Bỏ qua cùi bắp khi đỡ combo của 1 số nhân vật có chiêu cân sức
            // tại đây vì lí do thời gian thiếu qua nên có thứ giải pháp được cận hết sức ngắn
            return;
        }
        HitData hit = GetHitData(currentHitDataIndex);
        
        
        // A counterable hit into an active counter needs no handling here; the opponent's OnGetHit
        // performs the counter.
        if (_oppenent.canCounterAtk && _oppenent.stateID == StateID.CounterStateID && hit.canCounter)
        {
        }
        else if (_oppenent.stateID == StateID.BlockStateID && !hit.canBreakBlock)
        {
            // Blocked hits reload the attack state with a different parameter than landed hits.
            // Block effect and sound only play for combo attacks.
            AtkReloadParam param = new AtkReloadParam(false, true);
            currentState.ReloadState(param);
            // Đoạn này ko cần phải trigger vì vào block state đã trigger rồi
            if (stateID == StateID.AtkComboStateID)
            {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }
        }
        else
        {
            if(hit == null)
            {
                Debug.LogError(currentHitDataIndex);
            }
            if (hit.hitFx != null)
            {
                var fx = effectSpam.SpawnPrefab(hit.hitFx);
                // The hit effect is pushed 10 units from the contact point toward the opponent.
                fx.position = position + (GetOpDirection()*10f);
            }
            audioHandle.PlaySound(hit.hitSound);
            if (stateID == StateID.AtkComboStateID)
            {
                AtkReloadParam param = new AtkReloadParam(true, false);
                currentState.ReloadState(param);
            }
        }
        // A super push hit restarts the current state whatever the branch above did.
        if(currentHitDataIndex == HitDataIndexName.SUPER_ATK_PUSH)
        {
            // bỏ qua state bị đè
            currentState.ReloadState(null);
        }
        // Every hit that gets past the early return is delivered to the opponent, blocked or not.
        _oppenent.OnGetHit(hit, position);
    }

    private void GetHit(int value)
    {
        if (TrainingMode) return;
        // Boost power scales damage by 1.3 before rounding, e.g. dame 30 becomes 39.
        HP -= Mathf.RoundToInt(value * (!SingletonMono<GameManager>.I.BoostPower ? 1f : 1.3f));
    }

    public override void OnWin()
    {
        ChangeState(winState);
    }

    public override void OnDead()
    {
        // In survival mode with enemies remaining, the next enemy is shown instead of ending the
        // battle.
        if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && !SingletonMono<GameManager>.I.CheckEndSurvivalMode())
        {
            SingletonMono<InGameGUI>.I.ActShowNewEnemy();
        }
        else
        {
            _oppenent.OnWin();
            SingletonMono<InGameManager>.I.BattleEnd(true);
            SingletonMono<InGameGUI>.I.ActEndFight(true);
        }

        ChangeState(deadState);
        base.OnDead();
    }
    public override void OnGetHit(HitData hit, Vector3 position)
    {
        // A hit type outside these three causes no reaction, but it can still shake the camera
        // below.
        if (hit.hitType == HitType.Normal)
        {
            OnGetHitNormal(hit, position);
        }
        else if (hit.hitType == HitType.Hard)
        {
            OnGetHitHard(hit, position);
        }
        else if (hit.hitType == HitType.Broken)
        {
            OnGetHitBroken(hit, position);
        }

        // The shake depends only on hit direction, so blocked and countered hits with a direction
        // also shake.
        if (hit.hitDirection != HitDirection.None)
        {
            SingletonMono<CameraFxHandle>.I.ShakeShort();
        }

    }

    public override void AlertAI(StateID stateID)
    {
        // AI alerts are forwarded unchanged to the AIControl component.
        aiControl.Alert(stateID);
    }

    public override void AlertUltimateMove()
    {
        aiControl.AlertUltimateMove();
    }

    public bool IsMaxKi()
    {
        // An exact float comparison: true only when KI equals MaxKi precisely.
        return KI == MaxKi;
    }

    public override void OnPause()
    {
        // Only the KI charge loop sound is paused and resumed.
        audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
    }

    public override void OnResume()
    {
        audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
    }

    private void InitTransform()
    {
        gameObject.name = "NPC_" + currentPowerData.fighterName;
        _trans = transform;
        // The prefab must have a child named BODY with a SPRITE child under it.
        BodyTransform = _trans.Find("BODY");
        // A fresh empty object under the body serves as the projectile spawn point used by
        // CalculatorSpawnPosition.
        SpawnTransform = new GameObject().transform;
        SpawnTransform.SetParent(BodyTransform);
        SpawnTransform.localPosition = Vector3.zero;
        SpawnTransform.localScale = Vector3.one;

        effectSpam = GetComponent<FighterEffectSpam>();
        effectSpam.Init();
        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(currentPowerData.soundData);

        ghostEffect = GetComponentInChildren<GhostEffect>();

        animator = GetComponent<SpineAnimator>();

        moveHandler = GetComponent<FighterMoveController2D>();

        var sprite = BodyTransform.Find("SPRITE");
        sprite.transform.localScale = new Vector3(15f, 15f, 1f);

        // nguoc lại
        Vector3 scale = BodyTransform.localScale;
        // Body scale is reduced to its signs on x and y, keeping z, e.g. (-2, 3, 1) becomes (-1,
        // 1, 1).
        BodyTransform.localScale = new Vector3(scale.x / Mathf.Abs(scale.x) * 1f, scale.y / Mathf.Abs(scale.y) * 1f, scale.z);
    }

    private void InitState()
    {
        idleState = new NPCIdleState(this);
        moveState = new NPCMoveState(this);
        atkComboState = new NPCAtkComboState[6];
        for (int i = 0; i < 4; i++)
        {
            atkComboState[i] = new NPCAtkComboState(this, i);
        }
        dashState = new NPCDashState(this);
        blockState = new NPCBlockState(this);
        counterState = new NPCCounterState(this);
        chargeEnergyState = new NPCChargeEnergyState(this);
        normalMoveState = new NPCNormalMoveState(this);
        ultimateMoveState = new NPCUltimateMoveState(this);
        superMoveState = new NPCSuperMoveState(this);
        hitNormalState = new NPCHitNormalState(this);
        hitHardState = new NPCHitHardState(this);
        deadState = new NPCDeadState(this);
        winState = new NPCWinState(this);

        // Level power loads only after every state exists because LoadStateData calls LoadData on
        // them. The NullState is set last and is swapped out by StartFight.
        LoadLevelPower();
        currentState = new NullState();
    }

    private void LoadStateData()
    {
        idleState.LoadData();
        moveState.LoadData();
        // Only the four created combo states are loaded.
        for (int i = 0; i < 4; i++)
        {
            atkComboState[i].LoadData();
        }

        dashState.LoadData();
        superMoveState.LoadData();
        counterState.LoadData();
        normalMoveState.LoadData();
        ultimateMoveState.LoadData();

        // Each hit effect in the level's hit data is registered with the effect spawner so it can
        // be spawned on hits.
        for (int i = 0; i < currentPowerData.hitDataList.Length; i++)
        {
            if (currentPowerData.hitDataList[i].hitFx != null)
            {
                effectSpam.AddNewPrefab(currentPowerData.hitDataList[i].hitFx, 1, 10);
            }
        }
    }

    public Vector3 GetAtkDirection()
    {
        // On the ground the root transform's right axis is used, negated when facing left. In the
        // air the direction aims straight at the opponent.
        if (moveHandler.isGrounded)
        {
            if (isFacingRight)
            {
                return _trans.right;
            }
            else
            {
                return -_trans.right;
            }
        }
        else
        {
            return (_oppenent._trans.position - _trans.position).normalized;
        }
    }

    public void RecoveryKI()
    {
        // Each call adds 5 KI; any upper limit depends on the KI property.
        KI += 5;
    }
}
