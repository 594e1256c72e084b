/*
 * Drives the player's fighter as a state machine. InitFighter wires up the components, builds
 * every state object and loads the stats for the current power level, and StartFight then enters
 * the idle state. Each frame Update reads input and runs the current state, and ChangeState swaps
 * states and tells the opponent's AI which state was entered. Hits flow both ways: hitOpponent
 * resolves block and counter for this player's attack and then passes the hit data to the
 * opponent's OnGetHit, while this class's OnGetHit applies incoming damage and picks a
 * hit-reaction state. PowerUpLevel moves to the next power level and carries over the HP gained.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PlayerControl : BaseCharacter
{
    [HideInInspector]
    public InputManager inputCtr;

    public PlayerIdleState idleState;

    public PlayerMoveState moveState;

    public PlayerAtkComboState[] atkComboState;

    public PlayerDashState dashState;

    public PlayerBlockState blockState;

    public PlayerCounterState counterState;

    public PlayerChargeEnergyState chargeEnergyState;

    public PlayerNormalMoveState normalMoveState;

    public PlayerUltimateMoveState ultimateMoveState;

    public PlayerSuperMoveState superMoveState;

    public PlayerHitNormalState hitNormalState;

    public PlayerHitHardState hitHardState;

    public PlayerDeadState deadState;

    public PlayerWinState winState;

    private void Init()
    {
        base.gameObject.name = "Player_" + currentPowerData.fighterName;
        _trans = base.transform;
        BodyTransform = _trans.Find("BODY");
        // A child of BODY used as a reference point, so that local offsets follow the body's flip
        // and rotation when CalculatorSpawnPosition converts them.
        GameObject spawnPoint = new GameObject();
        spawnPoint.transform.SetParent(BodyTransform);
        spawnPoint.transform.localPosition = Vector3.zero;
        spawnPoint.transform.localScale = Vector3.one;
        SpawnTransform = spawnPoint.transform;
        effectSpam = GetComponent<FighterEffectSpam>();
        effectSpam.Init();
        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(currentPowerData.soundData);
        ghostEffect = GetComponentInChildren<GhostEffect>();
        animator = GetComponent<SpineAnimator>();
        moveHandler = GetComponent<FighterMoveController2D>();
        inputCtr = new InputManager();
        BodyTransform.Find("SPRITE").localScale=new Vector3(15,15,1);
        var curScale = BodyTransform.localScale;
        // Scales each axis to a size of one but keeps its sign, so a facing flip survives. For
        // example, (-2, 3, z) becomes (-1, 1, z).
        BodyTransform.localScale=new Vector3(curScale.x/Mathf.Abs(curScale.x)*1, curScale.y/Mathf.Abs(curScale.y)*1, curScale.z);
    }

    /// <summary>
    /// Order matters here: Init must run before InitState, because LoadLevelPower uses the
    /// animator, effectSpam and audioHandle that Init assigns.
    /// </summary>
    public override void InitFighter(CharacterInfo[] _lvPowerInfo)
    {
        TrainingMode = GameManager.I.gameMode == GameMode.TRANING;
        PowerDataList = _lvPowerInfo;
        hub = InGameGUI.I.p1Hub;
        Init();
        InitState();
    }

    public override void StartFight()
    {
        ChangeState(idleState);
        effectSpam.SetBodySize(BodyTransform.GetComponent<BoxCollider2D>().size);
    }

    private void InitState()
    {
        idleState = new PlayerIdleState(this);
        moveState = new PlayerMoveState(this);
        // Six slots are made but only indices 0 to 3 are built. LoadState stops at Length - 2,
        // which is 4, so it never touches the empty slots.
        atkComboState = new PlayerAtkComboState[6];
        for (int i = 0; i < 4; i++)
        {
            atkComboState[i] = new PlayerAtkComboState(this, i);
        }
        dashState = new PlayerDashState(this);
        blockState = new PlayerBlockState(this);
        counterState = new PlayerCounterState(this);
        chargeEnergyState = new PlayerChargeEnergyState(this);
        normalMoveState = new PlayerNormalMoveState(this);
        ultimateMoveState = new PlayerUltimateMoveState(this);
        superMoveState = new PlayerSuperMoveState(this);
        hitNormalState = new PlayerHitNormalState(this);
        hitHardState = new PlayerHitHardState(this);
        deadState = new PlayerDeadState(this);
        winState = new PlayerWinState(this);
        LoadLevelPower();
        // A placeholder, so the first ChangeState has a state whose ExitState it can call.
        currentState = new NullState();
    }

    private void LoadState()
    {
        idleState.LoadData();
        moveState.LoadData();
        for (int i = 0; i < atkComboState.Length - 2; i++)
        {
            atkComboState[i].LoadData();
        }
        dashState.LoadData();
        superMoveState.LoadData();
        counterState.LoadData();
        normalMoveState.LoadData();
        ultimateMoveState.LoadData();
        // Registers each power level's hit effects with effectSpam, so that hitOpponent can later
        // spawn them with SpawnPrefab.
        for (int i = 0; i < currentPowerData.hitDataList.Length; i++)
        {
            if (currentPowerData.hitDataList[i].hitFx != null)
            {
                effectSpam.AddNewPrefab(currentPowerData.hitDataList[i].hitFx, 1, 10);
            }
        }
    }

    public void LoadLevelPower()
    {
        ChangeAnimation(currentPowerData.animatorController);
        MaxKi = currentPowerData.maxKI;
        // The boost starts KI full; otherwise it starts at half of MaxKi.
        KI = GameManager.I.BoostKi ? MaxKi / 1f : MaxKi / 2f;
        MaxHp = (int)(currentPowerData.maxHP * (GameManager.I.BoostHp ? 1.5f : 1f));
        HP = MaxHp;
        if (GameManager.I.gameMode == GameMode.SURVIVAL && GameManager.I.currentHP > 0)
        {
            // In survival mode the HP carried over from the last fight replaces the fresh MaxHp.
            HP = GameManager.I.currentHP * (GameManager.I.BoostHp ? 2 : 1);
        }
        Defense = currentPowerData.def;
        LoadState();
    }

    public void PowerUpLevel()
    {
        // currentPowerData and previousPowerData are read only after this increment.
        PowerLevel++;
        if (PowerLevel < PowerDataList.Length)
        {
            if (!previousPowerData.animatorController.Equals(currentPowerData.animatorController))
            {
                ChangeAnimation(currentPowerData.animatorController);
            }
            MaxKi=currentPowerData.maxKI;
            MaxHp=(int)(currentPowerData.maxHP * (GameManager.I.BoostHp ? 1.5f : 1f));
            // HP rises by the gap between the new and old boosted max HP. For example, going from
            // 100 to 150 maxHP with no boost adds 50; with the boost it adds 225 - 150 = 75.
            HP=HP + (MaxHp - (int)(previousPowerData.maxHP * (GameManager.I.BoostHp ? 1.5f : 1f)));
            Defense=currentPowerData.def;
            LoadState();
            audioHandle.LoadAudio(currentPowerData.soundData);
        }
        else
        {
            // Past the last level, PowerLevel is clamped back and nothing is reloaded.
            PowerLevel = PowerDataList.Length - 1;
        }
    }

    private void ChangeAnimation(string skin)
    {
        animator.ChangeSkin(skin);
    }

    private void Update()
    {
        // A locked fighter neither reads input nor advances its state.
        if (IsLocked)
        {
            return;
        }
        // Input is read first so the state's logic and its transition check both see this frame's
        // input.
        inputCtr.UpdateInput();
        currentState.ExcuseState();
        currentState.CheckNextState();
    }

    /// <summary>
    /// Flips the body by the sign of its x scale toward the opponent and updates isFacingRight. On
    /// the ground the body stays level; in the air it tilts along the line between the two
    /// fighters. That line is reversed when facing left, because the negative x scale already
    /// mirrors it.
    /// </summary>
    public void UpdateFacingEnemy()
    {
        if (_oppenent._trans.position.x > _trans.position.x)
        {
            isFacingRight = true;
            BodyTransform.localScale=new Vector3(1f,1f,1f);
            var newRight = Vector3.right;
            if (!moveHandler.isGrounded)
            {
                newRight = _oppenent._trans.position - _trans.position;
                newRight.Normalize();
            }
            BodyTransform.right = newRight;
        }
        else
        {
            isFacingRight = false;
            BodyTransform.localScale=new Vector3(-1f,1f,1f);
            var newRight = Vector3.right;
            if (!moveHandler.isGrounded)
            {
                newRight = _trans.position - _oppenent._trans.position;
                newRight.Normalize();
            }
            BodyTransform.right = newRight;
        }
    }

    /// <summary>
    /// Tilts toward the opponent even when grounded and leaves isFacingRight unchanged.
    /// </summary>
    public void ForceFacingEnemy()
    {
        Vector3 newRight;
        if (_oppenent._trans.position.x > _trans.position.x)
        {
            BodyTransform.localScale=new Vector3(1f,1f,1f);
            newRight = _oppenent._trans.position - _trans.position;
        }
        else
        {
            BodyTransform.localScale=new Vector3(-1f,1f,1f);
            newRight = _trans.position - _oppenent._trans.position;
        }
        newRight.Normalize();
        BodyTransform.right = newRight;
    }

    public void StopFacingEnemy()
    {
        BodyTransform.right = Vector3.right;
    }

    public void RecoveryKI()
    {
        // Adds a flat 5 per call.
        KI += 5f;
    }

    public void ChangeState(BasicState nextState)
    {
        // After death no further transition happens, so the dead state stays in place.
        if (DeadFlag)
        {
            return;
        }
        currentState.ExitState();
        currentState = nextState;
        currentState.EnterState();
        // The opponent's AI is told about every state entered.
        _oppenent.AlertAI(currentState.ID);
    }

    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        // Moves the shared SpawnTransform itself, so each call overwrites the previous offset.
        SpawnTransform.localPosition = offset;
        return SpawnTransform.position;
    }

    public Vector3 GetAtkDirection()
    {
        // On the ground attacks go straight along the facing side; in the air they aim at the
        // opponent.
        if (moveHandler.isGrounded)
        {
            if (isFacingRight)
            {
                return _trans.right;
            }
            return -_trans.right;
        }
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    public Vector3 GetOpDirection()
    {
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    public override void hitOpponent(Vector3 position)
    {
        // A super move that meets an opponent mid-combo delivers nothing, not even OnGetHit.
        if (stateID == StateID.SuperMoveStateID && _oppenent.stateID == StateID.AtkComboStateID)
            return;
        HitData curHitData = GetHitData(currentHitDataIndex);
        // A countered hit still reaches the opponent's OnGetHit below, where its counter branch
        // sends a COUNTER hit back.
        bool isCountered = (_oppenent.canCounterAtk && _oppenent.stateID == StateID.CounterStateID) && curHitData.canCounter;
        if (!isCountered)
        {
            if (_oppenent.stateID == StateID.BlockStateID && !curHitData.canBreakBlock)
            {
                AtkReloadParam blockP = new AtkReloadParam(false, true);
                // A block stops the attacker's state through ReloadState even if the opponent does
                // not take the hit.
                currentState.ReloadState(blockP);
                if (stateID == StateID.AtkComboStateID)
                {
                    effectSpam.SpawnBlockFX(position);
                    audioHandle.PlaySound(SoundIndex.HIT_3);
                }
            }
            else
            {
                if (curHitData.hitFx != null)
                {
                    Transform vfxSpam = effectSpam.SpawnPrefab(curHitData.hitFx);
                    // The effect is pushed 10 units from the contact point toward the opponent.
                    vfxSpam.position = position + GetOpDirection() * 10f;
                }
                audioHandle.PlaySound(curHitData.hitSound);
                if (stateID == StateID.AtkComboStateID)
                {
                    AtkReloadParam atkP = new AtkReloadParam(true, false);
                    currentState.ReloadState(atkP);
                }
            }
        }
        if (currentHitDataIndex == HitDataIndexName.SUPER_ATK_PUSH)
        {
            // SUPER_ATK_PUSH reloads the current state in every case, countered or not.
            currentState.ReloadState(null);
        }
        _oppenent.OnGetHit(curHitData, position);
    }

    private void DecreaseHP(int dame)
    {
        // In training mode incoming hits never lower HP.
        if (TrainingMode)
        {
            return;
        }
        HP -= dame;
    }

    public override void OnDead()
    {
        // The battle is ended and the opponent is sent to its win state before this fighter enters
        // its dead state and base.OnDead runs.
        InGameManager.I.BattleEnd(false);
        InGameGUI.I.ActEndFight(false);
        _oppenent.OnWin();
        ChangeState(deadState);
        base.OnDead();
    }

    public override void OnGetHit(HitData hit, Vector3 position)
    {
        // Hit types other than these three change no state, but can still shake the camera below.
        if (hit.hitType == HitType.Normal)
        {
            GetHitTypeNormal(hit, position);
        }
        else if (hit.hitType == HitType.Hard)
        {
            GetHitTypeHard(hit, position);
        }
        else if (hit.hitType == HitType.Broken)
        {
            GetHitTypeBroken(hit, position);
        }

        if (hit.hitDirection != HitDirection.None)
            CameraFxHandle.I.ShakeShort();
    }

    private void GetHitTypeNormal(HitData hit, Vector3 position)
    {
        // A block absorbs a normal hit: the block state restarts and no HP is lost.
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);
            return;
        }
        if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            HitData counterAtk = GetHitData(HitDataIndexName.COUNTER);
            // The counter is sent back with a zero position, so the opponent's reaction gets no
            // contact point.
            _oppenent.OnGetHit(counterAtk, Vector3.zero);
            currentState.ReloadState(null);
            if (counterAtk.hitFx != null)
            {
                Transform vfxSpam = effectSpam.SpawnPrefab(counterAtk.hitFx);
                vfxSpam.position = position + GetOpDirection();
            }
            return;
        }

        // A fighter already in hit-normal restarts that state in place, with no exit or enter, so
        // repeated hits chain.
        if (currentState.ID == StateID.HitNormalStateID)
        {
            DecreaseHP(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState(null);
            return;
        }
        DecreaseHP(hit.dame);
        hitNormalState.hitData = hit;
        ChangeState(hitNormalState);
    }

    private void GetHitTypeHard(HitData hit, Vector3 position)
    {
        // Same rules as a normal hit, except that a counter spawns no effect and the hit-hard
        // state is used.
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);
            return;
        }
        if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            HitData counterAtk = GetHitData(HitDataIndexName.COUNTER);
            _oppenent.OnGetHit(counterAtk, Vector3.zero);
            currentState.ReloadState(null);
            return;
        }
        if (currentState.ID == StateID.HitHardStateID)
        {
            DecreaseHP(hit.dame);
            hitHardState.hitData = hit;
            hitHardState.ReloadState(null);
            return;
        }
        DecreaseHP(hit.dame);
        hitHardState.hitData = hit;
        ChangeState(hitHardState);
    }

    /// <summary>
    /// A broken hit ignores block and counter and always lands, using the hit-normal state.
    /// </summary>
    private void GetHitTypeBroken(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.HitNormalStateID)
        {
            DecreaseHP(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState(null);
            return;
        }
        DecreaseHP(hit.dame);
        hitNormalState.hitData = hit;
        ChangeState(hitNormalState);
    }

    public override void OnPause()
    {
        // Only the KI charge loop sound is paused; OnResume resumes the same sound.
        audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
    }

    public override void OnResume()
    {
        audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
    }

    public override void OnWin()
    {
        ChangeState(winState);
    }
}
