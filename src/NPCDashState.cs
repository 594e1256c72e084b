/*
 * Performs a teleport dash. Entry plays the teleport animation and sound and spends kiCost. Once
 * waitTime passes, the NPC is moved a single time next to its opponent, at the offset from
 * CalDashPosition, and turned to face them. The task ends after endTime. ResetDash repeats the
 * entry steps so the dash can be restarted, charging kiCost again.
 */
using UnityEngine;


public class NPCDashState : BasicState
{
    private NpcControl _parent;
    private DashStateData stateData;

    public NPCDashState(NpcControl fighter)
    {
        _stateID = StateID.DashStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.dashStateData;
    }
    private float _runStateTime;
    private bool isAtk;
    public override void EnterState()
    {

        _parent.animator.Play("Teleport");
        _runStateTime = 0f;
 
        isAtk = false;
        _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
 
        // Nothing here checks the spend; CanEnterState's KI >= kiCost test is the guard shown
        // before entry.
        _parent.KI -= stateData.kiCost;
        
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
        // isAtk limits the teleport to once per entry or ResetDash.
        if(!isAtk)
        {
            if (_runStateTime > stateData.waitTime)
            {
                // Keeps the opponent's z and offsets only x and y; an opponent at (5,0,0) with
                // offset (-2,0) gives (3,0,0).
                Vector3 _spawnPosition = _parent._oppenent._trans.position;
                Vector2 _dashOffset = _parent.moveHandler.CalDashPosition(_spawnPosition);
                _spawnPosition.x += _dashOffset.x;
                _spawnPosition.y += _dashOffset.y;

                _parent._trans.position = _spawnPosition;
                isAtk = true;
                _parent.UpdateFacingEnemy();
                // Only an offset that is mostly horizontal can reach the combo animation.
                if (Mathf.Abs(_dashOffset.x) > Mathf.Abs(_dashOffset.y))
                {
                    if (_dashOffset.x > -259f)
                    {
                        _parent.animator.Play("Atk_Combo_8");
                    }
                }
            }
        }
    }
    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.aiControl.EndCurrentTask();
        }
    }
    public override bool CanEnterState()
    {
        if (_parent._oppenent.canBeDashAtk && _parent.KI >= stateData.kiCost)
            return true;
        return false;
    }


    public void ResetDash()
    {
        _parent.animator.Play("Teleport");
        _runStateTime = 0f;

        isAtk = false;
        _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);

        _parent.KI -= stateData.kiCost;

    }
}
