/*
 * Runs a counter stance. EnterState enables canCounterAtk, plays the prepare animation, ghost
 * effect and sound, and zeroes the timer. ReloadState triggers the counter itself. CheckNextState
 * uses one timer for two phases: after a trigger it calls the AI's CounterThinging once
 * counterTime passes; otherwise it ends the task after endTime. Exit disables canCounterAtk and
 * the ghost effect.
 */
using UnityEngine;


public class NPCCounterState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;
    private float _counterSpeed;
    private Vector2 _counterDirection;
    private bool counterActive;

    private CounterStateData stateData;

    private int spawnProjectileIndex;
    private int spawnFXIndex;

    public NPCCounterState(NpcControl fighter)
    {
        _stateID = StateID.CounterStateID;
        _parent = fighter;
    }




    public override void CheckNextState()
    {
        // ReloadState resets _runStateTime, so counterTime is counted from the trigger, not from
        // entry.
        if (counterActive)
        {
            if (_runStateTime > stateData.counterTime)
            {
                _parent.aiControl.CounterThinging();
            }
        }
        else if (_runStateTime > stateData.endTime)
        {
            _parent.aiControl.EndCurrentTask();
        }
    }

    void SpawnProjectile(int _index)
    {
        // _index must lie within stateData.projectile.
        Transform _prj = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
        _prj.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
        // Setting right turns the transform so that its local x axis points along the attack
        // direction.
        _prj.right = _parent.GetAtkDirection();
        // The prefab needs a BaseSkill component; if it has none, GetComponent returns null and
        // this line throws.
        _prj.GetComponent<BaseSkill>().StartSkill(_parent);

    }
    public override void LoadData()
    {
        // Must run before EnterState, which reads stateData.spd.
        stateData = _parent.currentPowerData.counterStateData;
        AddPrefabs();
    }
    void AddPrefabs()
    {
    }
    void SpawnFX(int _index)
    {
        Transform _fx = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
        _fx.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
        _fx.right = _parent.GetAtkDirection();
    }
    public override void EnterState()
    {
        _parent.canCounterAtk = true;
        _parent.animator.Play("Counter_prepare");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(SoundIndex.COUNTER);
        counterActive = false;
        _runStateTime = 0f;
        spawnProjectileIndex = 0;
        spawnFXIndex = 0;
        _counterSpeed = stateData.spd;
        _counterDirection = _parent.GetAtkDirection();
    }



    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
    }
    public override void ExitState()
    {
        _parent.canCounterAtk = false;
        _parent.ghostEffect.StopGhostFx();
    }

    public override void ReloadState(ReloadStateParam reloadData=null)
    {
 
            counterActive = true;
            // Restarting the timer here is what starts the counterTime phase.
            _runStateTime = 0f;
            _parent.animator.Play("Push");
            _parent.ForceFacingEnemy();
            _parent.ghostEffect.StopGhostFx();
        
    }
}
