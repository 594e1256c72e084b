/*
 * Plays a heavy hit's knockback. Entry marks the NPC as open to a dash attack, lowers its sprite
 * sorting order, starts the ghost effect and pushes it away from the opponent at pushForce. Entry
 * also force-stops the AI's task. ReloadState applies a fresh hit mid-state and restarts the
 * timer. Each frame until moveTime the NPC moves, mirrors off walls, and can land with the die
 * animation. Death is checked before the timer.
 */
using UnityEngine;


public class NPCHitHardState : BasicState
{
    private NpcControl _parent;


    /// <summary>
    /// Must be set before EnterState or ReloadState, since both read pushForce.
    /// </summary>
    public HitData hitData;
    private float _runStateTime;
    private float _hitSpeed;
    public Vector2 hitDirection;

    public NPCHitHardState(NpcControl fighter)
    {
        _stateID = StateID.HitHardStateID;
        _parent = fighter;
    }


    public override void CheckNextState()
    {
        // Checked first, so death leaves the state even in the middle of a knockback.
        if (_parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
        }
        else if (_runStateTime > hitData.moveTime)
        {
            _parent.aiControl.EndCurrentTask();
        }
    }
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.animator.Play("Hit_Normal_3");
        _parent.UpdateFacingEnemy();
        // The opponent direction is negated, so the push points away from the opponent.
        hitDirection = (_parent.GetOpDirection()) * -1f;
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
                // A wall mirrors the horizontal direction: (-1,0.5) becomes (1,0.5).
                hitDirection.x = -hitDirection.x;

                // The sky and landing checks sit inside the wall check, so they run only on frames
                // that also hit a wall.
                if (_parent.moveHandler.hitSky)
                {
                    hitDirection.y = -hitDirection.y;
                    if (_parent.moveHandler.becameGroundedThisFrame)
                    {
                        hitDirection.x = 0f;
                        _parent.animator.Play("Hit_die");
                        _parent.effectSpam.SpawnGroundSmashFX();
                        _parent.UpdateFacingEnemy();
                        _parent.canBeDashAtk = false;
                        _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
                    }
                }
            }

            // Moves after any bounce, so a flipped direction takes effect in the same frame.
            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);

            if (_hitSpeed > -760f)
                _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
        }
    }


    public override void EnterState()
    {
        // NPCDashState.CanEnterState reads this flag on its opponent; it is cleared on a landing
        // and on exit.
        _parent.canBeDashAtk = true;

        _parent.ForceFacingEnemy();
        _parent.animator.Play("Hit_Normal_6");
        _parent.ghostEffect.SetSprSortingOrder(0);
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0f;
        hitDirection = (_parent.GetOpDirection()) * -1f;

        _parent.aiControl.ForceStopTask();
    }
    public override void ExitState()
    {
 
            _parent.canBeDashAtk = false;

            _parent.ghostEffect.StopGhostFx();
            _parent.ghostEffect.SetSprSortingOrder(1);
         
           
  
    }
}
