/*
 * Knockback state for a hard hit. The fighter is pushed away from the opponent at a speed that
 * decays by friction, bouncing off walls and the ceiling until moveTime runs out, then goes idle
 * or dead. EnterState and ReloadState both restart the timer and speed, so a repeat hit restarts
 * the whole push. ExitState undoes the dash-attack flag and ghost sorting order that EnterState
 * set.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;

public class PlayerHitHardState : BasicState
{
    private PlayerControl _parent;
    public HitData hitData;
    public Vector2 hitDirection;
    private float _runStateTime;
    private float _hitSpeed;

    public PlayerHitHardState(PlayerControl fighter)
    {
        _stateID = StateID.HitHardStateID;
        _parent = fighter;
    }

    public override void CheckNextState()
    {
        if (_parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
        }
        else if (_runStateTime > hitData.moveTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void EnterState()
    {
        _parent.canBeDashAtk = true;
        _parent.ForceFacingEnemy();
        _parent.animator.Play("Hit_Normal_4");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);

        /* Ẩn bóng ma */
        _parent.ghostEffect.SetSprSortingOrder(0);

        _hitSpeed = hitData.pushForce;
        _runStateTime = 0f;

        // Negated so the push points away from the opponent.
        hitDirection = _parent.GetOpDirection() * -1f;
    }

    /// <summary>
    /// Unlike EnterState, this leaves the ghost sorting order and the dash-attack flag as they are.
    /// </summary>
    public override void ReloadState(ReloadStateParam reloadData = default)
    {
        _parent.ForceFacingEnemy();
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);

        _parent.animator.Play("Hit_Normal_6");
        _parent.UpdateFacingEnemy();

        hitDirection = _parent.GetOpDirection() * -1f;

        _hitSpeed = hitData.pushForce;
        _runStateTime = 0f;
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
        if (_runStateTime < hitData.moveTime)
        {
            if (_parent.moveHandler.hitWall)
            {
                // The ceiling and landing checks below are only reached on a frame where a wall
                // was also hit.
                hitDirection.x = -hitDirection.x;

                if (_parent.moveHandler.hitSky)
                {
                    hitDirection.y = -hitDirection.y;

                    if (_parent.moveHandler.becameGroundedThisFrame)
                    {
                        // On landing the horizontal push stops, the lie-down pose plays and the
                        // fighter can no longer be dash-attacked.
                        hitDirection.x = 0;
                        _parent.animator.Play("Hit_die");
                        _parent.effectSpam.SpawnGroundSmashFX();

                        _parent.UpdateFacingEnemy();
                        _parent.canBeDashAtk = false;
                        _parent.audioHandle.PlaySound(SoundIndex.HIT_GROUND_LIE_DOWN);
                    }
                }
            }

            // Move
            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);

            // Giảm tốc
            if (_hitSpeed > 0f)
            {
                // Speed loses friction * speed * deltaTime per frame. With friction 5 and
                // deltaTime 0.02 it drops by 10%, for example from 10 to 9.
                _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
            }
        }
    }

    public override void ExitState()
    {
        _parent.canBeDashAtk = false;

        // Xóa bóng ma
        _parent.ghostEffect.StopGhostFx();

        /* Hiển thị bóng ma */
        _parent.ghostEffect.SetSprSortingOrder(2);
    }
}
