/*
 * Knockback state for a normal hit. The fighter moves along hitDirection, which is set from
 * outside, for hitData.moveTime seconds with friction-decayed speed, then goes idle, or dead if
 * killed. EnterState lowers the ghost sorting order and ExitState restores it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PlayerHitNormalState : BasicState
{
    private PlayerControl _parent;
    public HitData hitData;
    public Vector2 hitDirection;
    private float _runStateTime;
    private float _hitSpeed;

    public PlayerHitNormalState(PlayerControl fighter)
    {
        _stateID = StateID.HitNormalStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {

        _parent.ghostEffect.SetSprSortingOrder(0);

        _parent.ForceFacingEnemy();
        _runStateTime = 0f;

        // Only vertical hits play an animation here; for other directions the current clip keeps
        // playing.
        if (hitData.hitDirection == HitDirection.Vertical)
        {
            _parent.animator.Play("Hit_Normal_2");
        }
    }

    public override void ReloadState(ReloadStateParam reloadData = default)
    {
        _parent.ForceFacingEnemy();
        _runStateTime = 0f;

        // A repeat hit restarts the timer and plays a different clip without touching the sorting
        // order.
        if (hitData.hitDirection == HitDirection.Vertical)
        {
            _parent.animator.Play("Hit_Normal_1");
        }
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
        if (_runStateTime < hitData.moveTime)
        {

            // Move
            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);

            // Giảm tốc
            if (_hitSpeed > 0f)
            {
                // Uses the same decay as PlayerHitHardState: the speed loses friction * speed * deltaTime
                // each frame.
                _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
            }
        }

    }

    public override void CheckNextState()
    {
        // Death takes priority; otherwise the state ends on the first check after moveTime has
        // passed.
        if (_parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
        }
        else if (_runStateTime > hitData.moveTime)
        {
            _parent.ChangeState(_parent.idleState);
        }

    }

    public override void ExitState()
    {
        /* Hiển thị bóng ma */
        _parent.ghostEffect.SetSprSortingOrder(2);

    }
}
