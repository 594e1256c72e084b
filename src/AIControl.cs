/*
 * Decides what an NPC fighter does next. Its thinking methods, named after NPC states, choose a
 * task, roll percentage chances from a per-level config record and switch the NPC to its next
 * state. The task is stored in currentTask and chosen while idle; ending or replacing a task
 * switches the NPC to idleState, so IdleStateThinking acts on it at its next call. Alert and
 * AlertUltimateMove record opponent actions as flags, which the move and charge thinking read
 * until ResetAlertData clears them. Delayed transitions run through a single coroutine, and
 * isWaitTask makes most thinking methods return early until it finishes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AIControl : MonoBehaviour {
    //Ref State
    NpcControl _npc;
    Transform _trans;
    MapInfo _mapInfo;
    /// <summary>
    /// Tuning record for the current AI level, loaded in InitData. Its *_rate fields are
    /// percentages passed to WillActive, and its *_range fields are compared against GetDinstance.
    /// </summary>
    ConfigAIRecord configAIRecord;
    /// <summary>
    /// The NPC's current goal. None means the next IdleStateThinking call picks a new one through
    /// CreateNewTask.
    /// </summary>
    public TaskIndex currentTask;
    /// <summary>
    /// True while a WaitForNextAction coroutine is pending. Idle, combo, dash, move and charge
    /// thinking return at once while it is set.
    /// </summary>
    bool isWaitTask;
    /// <summary>
    /// Handle of the latest WaitForNextAction coroutine, kept so that ForceStopTask can stop it.
    /// </summary>
    IEnumerator waitState;
    /// <summary>
    /// Opponent alert flags, set by Alert and AlertUltimateMove. They stay set until
    /// ResetAlertData, so one alert can affect several thinking calls.
    /// </summary>
    bool isEnemyAtkAlert;
    bool isEnemyAlertUltimate;
    bool isEnemyJyraiyaHit;
    bool isEnemyNormalMoveAlert;
    bool isEnemyCounter;

    public void Alert(StateID stateID)
    {
        // Maps the opponent's state to its alert flag. Any other StateID leaves every flag
        // unchanged.
        if (stateID == StateID.AtkComboStateID)
        {
            isEnemyAtkAlert = true;
        }
        else if (stateID == StateID.SuperMoveStateID)
        {
            isEnemyAlertUltimate = true;
        }
        else if (stateID == StateID.CounterStateID)
        {
            isEnemyCounter = true;
        }
        else if (stateID == StateID.NormalMoveStateID)
        {
            isEnemyNormalMoveAlert = true;
        }
    }

    public void AlertUltimateMove()
    {
        isEnemyJyraiyaHit = true;
    }

    public void ResetAlertData()
    {
        isEnemyNormalMoveAlert = isEnemyAlertUltimate = isEnemyJyraiyaHit = isEnemyAtkAlert = isEnemyCounter = false;
    }

    //Thinking
    public void InitData()
    {
        // The thinking methods use these cached references and the config record, so InitData must
        // run before any of them.
        _trans = transform;
        _mapInfo = GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();
        _npc = GetComponentInParent<NpcControl>();
        currentTask = TaskIndex.None;
        int aiLevel = SingletonMono<GameManager>.I.GetEnemyAILevel();
        // The record is picked by the enemy AI level from GameManager, so the rates and ranges
        // change with that level.
        configAIRecord = ConfigDataManager.configAI.GetRecord(aiLevel);

    }

    public void IdleStateThinking()
    {
        if (_npc.isTraining)
            return;

        if (isWaitTask)
            return;

        // A dead opponent switches this NPC to its win state, whatever its task.
        if (_npc._oppenent.isDead)
        {
            _npc.ChangeState(_npc.winState);
            return;
        }

        // CreateNewTask only stores the task, and the task is acted on at the next idle call. If
        // every roll fails, the task stays None and the next call tries again.
        if (currentTask == TaskIndex.None)
        {
            CreateNewTask();
        }
        else
        {
            var distance = GetDinstance();

            if (currentTask == TaskIndex.WantToTransform ||
                currentTask == TaskIndex.WantToChargeEnergy)
            {
                ChangeState(_npc.chargeEnergyState);
            }
            else if (currentTask == TaskIndex.WantToAtk)
            {
                // Within range, the attack starts after action_delay. Otherwise the move state
                // walks in, and MoveStateThinking starts the attack on arrival.
                if (distance < configAIRecord.melee_range)
                {
                    waitState = WaitForNextAction(_npc.atkComboState[0], configAIRecord.action_delay);
                    // While the wait runs, idle thinking returns early, so repeated idle calls do
                    // not start a second coroutine.
                    StartCoroutine(waitState);
                }
                else
                {
                    ChangeState(_npc.moveState);
                }
            }
            else if (currentTask == TaskIndex.WantToStrongAtk)
            {
                if (distance < configAIRecord.strong_atk_range)
                {
                    waitState = WaitForNextAction(_npc.superMoveState, configAIRecord.action_delay);
                    StartCoroutine(waitState);
                }
                else
                {
                    ChangeState(_npc.moveState);
                }
            }
            else if (currentTask == TaskIndex.WantToCounter)
            {
                if (distance < configAIRecord.melee_range)
                {
                    waitState = WaitForNextAction(_npc.counterState, configAIRecord.action_delay);
                    StartCoroutine(waitState);
                }
                else
                {
                    ChangeState(_npc.moveState);
                }
            }
            else if (currentTask == TaskIndex.WantToUltimateMove)
            {
                // Ultimate and normal moves fall back to charging energy when CanEnterState
                // refuses them.
                if (_npc.ultimateMoveState.CanEnterState())
                {
                    ChangeState(_npc.ultimateMoveState);
                }
                else
                {
                    ChangeState(_npc.chargeEnergyState);
                }
            }
            else if (currentTask == TaskIndex.WantToNormalMove)
            {
                if (_npc.normalMoveState.CanEnterState())
                {
                    ChangeState(_npc.normalMoveState);
                }
                else
                {
                    ChangeState(_npc.chargeEnergyState);
                }
            }
        }
    }

    void CreateNewTask()
    {
        // Checks run in priority order: transform at full Ki, then energy and transform choices
        // when beyond melee range, then a melee roll, then skill rolls when far away.
        var distance = GetDinstance();

        if (_npc.IsMaxKi() && !_npc.isMaxPowerLevel)
        {
            // An opponent already at max power level forces the transform with no roll.
            if (WillActive(configAIRecord.transorm_rate) || _npc._oppenent.isMaxPowerLevel)
            {
                SetTask(TaskIndex.WantToTransform);
                return;
            }
        }

        if (distance > configAIRecord.melee_range)
        {
            // Example: beyond melee range with KI 20, the NPC always charges. With KI 60, it
            // charges only on a charge_rate roll and may otherwise roll to transform.
            if (_npc.KI < 30)
            {
                SetTask(TaskIndex.WantToChargeEnergy);
                return;
            }
            else if (_npc.KI < 100 && WillActive(configAIRecord.charge_rate))
            {
                SetTask(TaskIndex.WantToChargeEnergy);
                return;
            }
            else if (!_npc.isMaxPowerLevel && WillActive(configAIRecord.transorm_rate))
            {
                SetTask(TaskIndex.WantToTransform);
                return;
            }
        }

        // The melee roll applies at any distance. A melee task chosen while far away is reached
        // through the move state.
        if (WillActive(configAIRecord.melee_rate))
        {
            SetTask(ChooseMeleeTask());
        }
        else if (distance > configAIRecord.melee_range)
        {
            if (WillActive(configAIRecord.normal_skill_rate))
            {
                SetTask(TaskIndex.WantToNormalMove);
            }
            else if (WillActive(configAIRecord.super_skill_rate))
            {
                SetTask(TaskIndex.WantToUltimateMove);
            }
        }
    }

    public void AtkComboThinking(int comboIndex, bool isHitOp, bool isHitGuard)
    {
        if (isWaitTask)
            return;
        // Combo steps 0 to 2 chain into index comboIndex + 1, so atkComboState is indexed up to 3.
        // A clean hit chains at once, a guarded hit after 0.05 s, and a miss after 0.1 s.
        if (comboIndex < 3)
        {
            if (isHitOp)
            {
                ChangeState(_npc.atkComboState[comboIndex + 1]);
            }
            else if (isHitGuard)
            {
                // On a guarded hit, a counter_block_rate roll replaces the combo with a strong
                // attack task.
                if (WillActive(configAIRecord.counter_block_rate))
                {
                    SetNewCuteTask(TaskIndex.WantToStrongAtk);
                }
                else
                {
                    waitState = WaitForNextAction(_npc.atkComboState[comboIndex + 1], 0.05f);
                    StartCoroutine(waitState);
                }
            }
            else
            {
                if (WillActive(configAIRecord.stop_atk_rate))
                {
                    EndCurrentTask();
                }
                else
                {
                    waitState = WaitForNextAction(_npc.atkComboState[comboIndex + 1], 0.1f);
                    StartCoroutine(waitState);
                }
            }
        }
        else
        {
            // After the last step, a landed hit may lead into a dash after 0.2 s. Otherwise the
            // task is cleared and the current state keeps running.
            if (isHitOp && _npc.dashState.CanEnterState() && WillActive(configAIRecord.dash_atk_combo_rate))
            {
                waitState = WaitForNextAction(_npc.dashState, 0.2f);
                StartCoroutine(waitState);
            }
            else
            {
                CompleteTask();
            }
        }
    }

    public void DashAtkThinging()
    {
        if (isWaitTask)
            return;

        // The task is cleared first. Then an ultimate task may be queued, or the dash is reset for
        // another pass. If neither applies, the state is left running with no task.
        CompleteTask();
        if (_npc.ultimateMoveState.CanEnterState() && WillActive(configAIRecord.super_skill_rate))
        {
            SetNewCuteTask(TaskIndex.WantToUltimateMove);
        }
        else if (_npc.dashState.CanEnterState())
        {
            _npc.dashState.ResetDash();
        }
    }

    public void MoveStateThinking()
    {
        if (isWaitTask)
            return;
        // Each WillActive call is an independent roll, so a failed roll falls through to the later
        // checks. Defensive reactions come first, and approach logic runs only if none of them
        // fire.
        if (isEnemyNormalMoveAlert
            && WillActive(configAIRecord.defend_rate))
        {
            _npc.blockState.SetBlockTime(1.5f);
            ChangeState(_npc.blockState); return;
        }
        else if (isEnemyJyraiyaHit)
        {
            if (_npc.dashState.CanEnterState() && WillActive(configAIRecord.dash_counter_rate))
            {
                ChangeState(_npc.dashState); return;
            }
            else if (WillActive(configAIRecord.defend_rate))
            {
                _npc.blockState.SetBlockTime(3.5f);
                ChangeState(_npc.blockState);
                return;
            }
            else if (_npc.ultimateMoveState.CanEnterState() && WillActive(configAIRecord.super_skill_rate))
            {
                SetNewCuteTask(TaskIndex.WantToUltimateMove);
                return;
            }
        }

        var distance = GetDinstance();
        // The next three reactions apply only within defend_move_range: block an attack combo,
        // answer a super move with a combo, and answer a counter with a strong attack.
        if (isEnemyAtkAlert && distance < configAIRecord.defend_move_range
            && WillActive(configAIRecord.counter_atk_rate))
        {
            _npc.blockState.SetBlockTime(1f);
            ChangeState(_npc.blockState);
            return;
        }
        if (isEnemyAlertUltimate && distance < configAIRecord.defend_move_range
            && WillActive(configAIRecord.counter_strong_atk_rate))
        {
            SetNewCuteTask(TaskIndex.WantToAtk);
            return;
        }
        if (isEnemyCounter && distance < configAIRecord.defend_move_range
            && WillActive(configAIRecord.counter_counter_rate))
        {
            SetNewCuteTask(TaskIndex.WantToStrongAtk);
            return;
        }

        // Inside melee range the NPC stops. It then attacks or counters, depending on the task;
        // any other task ends and returns to idle.
        if (distance < configAIRecord.melee_range)
        {
            _npc.moveState.moveDirection = Vector2.zero;
            if (currentTask == TaskIndex.WantToAtk)
            {
                ChangeState(_npc.atkComboState[0]);
            }
            else if (currentTask == TaskIndex.WantToCounter)
            {
                ChangeState(_npc.counterState);
            }
            else
            {
                EndCurrentTask();
            }
        }
        else
        {
            if (distance < configAIRecord.strong_atk_range)
            {
                // A strong attack task fires as soon as the opponent is inside strong_atk_range,
                // with no need to close to melee range.
                if (currentTask == TaskIndex.WantToStrongAtk)
                {
                    _npc.moveState.moveDirection = Vector2.zero;
                    ChangeState(_npc.superMoveState);
                    return;
                }
            }

            // Keeps walking toward the opponent. Strong attack tasks beyond strong_atk_range also
            // end up here.
            _npc.moveState.moveDirection = _npc.GetOpDirection();
        }
    }

    public void ChargeEnergyStateThinking(bool isMaxKi)
    {
        if (isWaitTask)
            return;

        // Full Ki ends charging and returns to idle for a new task. The defensive checks below
        // match MoveStateThinking.
        if (isMaxKi)
        {
            EndCurrentTask();
            return;
        }

        if (isEnemyNormalMoveAlert
            && WillActive(configAIRecord.defend_rate))
        {
            _npc.blockState.SetBlockTime(1.5f);
            ChangeState(_npc.blockState); return;
        }
        else if (isEnemyJyraiyaHit)
        {
            if (_npc.dashState.CanEnterState() && WillActive(configAIRecord.dash_counter_rate))
            {
                ChangeState(_npc.dashState); return;
            }
            else if (WillActive(configAIRecord.defend_rate))
            {
                _npc.blockState.SetBlockTime(3.5f);
                ChangeState(_npc.blockState);
                return;
            }
            else if (_npc.ultimateMoveState.CanEnterState() && WillActive(configAIRecord.super_skill_rate))
            {
                SetNewCuteTask(TaskIndex.WantToUltimateMove);
                return;
            }
        }

        var distance = GetDinstance();
        if (isEnemyAtkAlert && distance < configAIRecord.defend_move_range
            && WillActive(configAIRecord.counter_atk_rate))
        {
            _npc.blockState.SetBlockTime(1f);
            ChangeState(_npc.blockState);
            return;
        }
        if (isEnemyAlertUltimate && distance < configAIRecord.defend_move_range
            && WillActive(configAIRecord.counter_strong_atk_rate))
        {
            SetNewCuteTask(TaskIndex.WantToAtk);
            return;
        }
        if (isEnemyCounter && distance < configAIRecord.defend_move_range
            && WillActive(configAIRecord.counter_counter_rate))
        {
            SetNewCuteTask(TaskIndex.WantToStrongAtk);
            return;
        }

        // Unlike MoveStateThinking, an opponent coming within defend_move_range can interrupt
        // charging with a fresh melee task.
        if (distance < configAIRecord.defend_move_range
            && WillActive(configAIRecord.melee_rate))
        {
            SetNewCuteTask(ChooseMeleeTask());
            return;
        }
    }

    public void BlockStateThinking()
    {
        // This method has no isWaitTask check. An attack alert sets the block time to 0.4 s.
        if (isEnemyAtkAlert)
        {
            _npc.blockState.SetBlockTime(0.4f);
        }

        var distance = GetDinstance();
        // An opponent in melee range can trigger a counter melee task through block_counter_rate.
        if (distance < configAIRecord.melee_range
            && WillActive(configAIRecord.block_counter_rate))
        {
            SetNewCuteTask(ChooseMeleeTask());
        }
    }


    public void NormalMoveThinging()
    {
        // A fixed 60 percent chance to repeat the normal move, if it can be entered. Otherwise the
        // task ends.
        if (_npc.normalMoveState.CanEnterState() && WillActive(60))
        {
            _npc.normalMoveState.ResetMove();
        }
        else
        {
            EndCurrentTask();
        }
    }

    public void StrongAtkThinging()
    {
        // After a strong attack, a dash_atk_strong_rate roll may lead into a dash. Otherwise the
        // NPC returns to idle with no task.
        if (_npc.dashState.CanEnterState() && WillActive(configAIRecord.dash_atk_strong_rate))
        {
            ChangeState(_npc.dashState);
        }
        else
        {
            EndCurrentTask();
        }
    }

    public void CounterThinging()
    {
        var distance = GetDinstance();
        // After a counter, an opponent still in melee range is followed up with a combo task.
        // Farther away, a dash roll is tried before the task ends.
        if (distance < configAIRecord.melee_range)
        {
            SetNewCuteTask(TaskIndex.WantToAtk);
        }
        else if (_npc.dashState.CanEnterState() && WillActive(configAIRecord.dash_atk_counter_rate))
        {
            ChangeState(_npc.dashState);
        }
        else
        {
            EndCurrentTask();
        }
    }

    /* ========== Lib ========== */

    void SetNewCuteTask(TaskIndex newTask)
    {
        // Unlike SetTask, this also forces the idle state, so IdleStateThinking acts on the new
        // task from whatever state the NPC was in.
        currentTask = newTask;
        _npc.ChangeState(_npc.idleState);
    }

    void SetTask(TaskIndex newTask)
    {
        // Only stores the task. It is used inside idle thinking, where the next idle call acts on
        // it.
        currentTask = newTask;
    }

    private void ChangeState(BasicState _state)
    {
        _npc.ChangeState(_state);
    }

    IEnumerator WaitForNextAction(BasicState nextState, float delay)
    {
        // Sets isWaitTask for delay seconds, then clears it and enters nextState. If ForceStopTask
        // stops the coroutine, the state change never happens.
        isWaitTask = true;
        yield return new WaitForSeconds(delay);
        isWaitTask = false;
        _npc.ChangeState(nextState);
    }

    float GetDinstance()
    {
        return Vector3.Distance(_trans.position, _npc._oppenent._trans.position);
    }

    public bool WillActive(int rate)
    {
        // Range(0, 10000) excludes 10000, and % 100 gives a uniform 0 to 99. So rate 30 passes on
        // rolls 0 to 29, a 30 percent chance. A rate of 0 or less never passes, and 100 or more
        // always passes.
        int rateRandom = UnityEngine.Random.Range(0, 10000) % 100;
        if (rateRandom < rate)
        {
            return true;
        }

        return false;
    }

    public TaskIndex ChooseMeleeTask()
    {
        // One roll splits 0 to 99 into bands. Example: with atk_combo_rate 50 and atk_strong_rate
        // 30, rolls 0 to 49 give a combo, 50 to 79 a strong attack, and 80 to 99 a counter.
        int rateRandom = UnityEngine.Random.Range(0, 10000) % 100;
        if (rateRandom < configAIRecord.atk_combo_rate)
        {
            return TaskIndex.WantToAtk;
        }
        else if (rateRandom < configAIRecord.atk_combo_rate + configAIRecord.atk_strong_rate)
        {
            return TaskIndex.WantToStrongAtk;
        }

        return TaskIndex.WantToCounter;
    }

    public void CompleteTask()
    {
        // Clears the task without changing state, so the running state carries on.
        currentTask = TaskIndex.None;
    }

    public void EndCurrentTask()
    {
        // Clears the task and returns to idle, where CreateNewTask picks the next one.
        currentTask = TaskIndex.None;
        ChangeState(_npc.idleState);
    }

    public void ForceStopTask()
    {
        // Also cancels a pending delayed transition, so it cannot change state later.
        currentTask = TaskIndex.None;
        if (isWaitTask)
        {
            StopCoroutine(waitState);
            isWaitTask = false;
        }
    }
}
