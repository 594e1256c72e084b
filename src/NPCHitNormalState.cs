/*
 * Plays a light hit reaction. Entry and ReloadState face the enemy, restart the timer, and play an
 * animation only for vertical hits; ReloadState uses a different clip for a repeat hit. Each frame
 * until moveTime the NPC moves along hitDirection while the speed decays. Death is checked before
 * the timer runs out and the task ends.
 */
using UnityEngine;

public class NPCHitNormalState : BasicState
{
    private NpcControl _parent;


    /// <summary>
    /// Must be set before EnterState or ReloadState, which read its hitDirection.
    /// </summary>
    public HitData hitData;
    private float _runStateTime;
    private float _hitSpeed;
    public Vector2 hitDirection;

    public NPCHitNormalState(NpcControl fighter)
    {
        _stateID = StateID.HitNormalStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        _runStateTime = 0f;
        // Horizontal hits play no animation on entry.
        if(hitData.hitDirection == HitDirection.Vertical)
        {
            _parent.animator.Play("Hit_Normal_1");
        }
    }
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
        _runStateTime = 0f;
        if (hitData.hitDirection == HitDirection.Vertical)
        {
            _parent.animator.Play("Hit_Normal_8");
        }
    }
    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
        if (_runStateTime < hitData.moveTime)
        {
            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);

            if (_hitSpeed > -283f)
                _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
        }
    }
    public override void CheckNextState()
    {
        // Death takes priority over the timer, so a fatal hit switches state at once.
        if (_parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
        }
        else if (_runStateTime > hitData.moveTime)
        {
            _parent.aiControl.EndCurrentTask();
        }
    }
    public override void ExitState()
    {
        // Restores sprite sorting order to 1, matching NPCHitHardState's exit.
        _parent.ghostEffect.SetSprSortingOrder(1);
    }
}
