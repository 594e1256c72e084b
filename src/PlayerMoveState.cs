/*
 * Drives free movement each frame. Velocity is eased toward input times moveSpeed and handed to
 * moveHandler. The velocity is then read back, the fighter turns to face the enemy, and an
 * animation is picked. Dust or smoke effects are throttled by a shared timer. CheckNextState
 * leaves the state by a fixed priority of inputs, and falls back to idle once both move axes are
 * zero.
 */
using UnityEngine;

public class PlayerMoveState : BasicState
{
    PlayerControl _parent;
    Vector2 _velocity = Vector2.zero, moveSpeed;
    /// <summary>
    /// Multiplied by Time.deltaTime as the Lerp factor: at 60 frames per second this is about 0.33,
    /// so each frame closes a third of the gap to the target.
    /// </summary>
    float smoothedMovementFactor = 20f;
    /// <summary>
    /// Cooldown for move effects: counts down only while not negative, and a spawn needs it below
    /// zero.
    /// </summary>
    float timeSpamFX;

    public PlayerMoveState(PlayerControl fighter)
    {
        _stateID = StateID.MoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        moveSpeed = _parent.currentPowerData.moveSpd;
    }

    public override void EnterState()
    {
        // Starting from moveHandler's current velocity avoids a jump in speed when entering from
        // another state.
        _velocity = _parent.moveHandler.velocity;
    }

    public override void ExcuseState()
    {
        _velocity.x = Mathf.Lerp(_velocity.x, _parent.inputCtr.moveX * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);
        Vector3 direction = _parent.GetOpDirection();

        // When vertical input has the same sign as direction.y from GetOpDirection, the target
        // vertical speed gets 50 more. With moveSpeed.y 100 and moveY 1, that gives 150 instead of
        // 100.
        if (direction.y < 0 && _parent.inputCtr.moveY < 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else if (direction.y > 0 && _parent.inputCtr.moveY > 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else
        {
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed).y, Time.deltaTime * smoothedMovementFactor);                     
        }

        _parent.moveHandler.move(_velocity * Time.deltaTime);
        // The next frame eases from the velocity moveHandler reports after the move, not from the
        // one requested.
        _velocity = _parent.moveHandler.velocity;
        _parent.UpdateFacingEnemy();

        UpdateAnimation();
    }

    void UpdateAnimation()
    {
        // Ties go to the horizontal branch. With no input at all, neither inner test matches and
        // the current animation keeps playing.
        if (Mathf.Abs(_parent.inputCtr.moveX) >= Mathf.Abs(_parent.inputCtr.moveY))
        {
            if (_parent.inputCtr.moveX > 0)
            {
                // Pressing toward the side being faced counts as forward, so moving right while
                // facing left plays Move_Back.
                if (_parent.isFacingRight)
                {
                    _parent.animator.Play("Move_Forward");
                    SpawmMoveForwardFX(false);
                }
                else
                {
                    _parent.animator.Play("Move_Back");
                    SpawmMoveBackFX();
                }
            }
            else if (_parent.inputCtr.moveX < 0)
            {
                if (!_parent.isFacingRight)
                {
                    _parent.animator.Play("Move_Forward");
                    // isFlip is true only when moving forward to the left.
                    SpawmMoveForwardFX(true);
                }
                else
                {
                    _parent.animator.Play("Move_Back");
                    SpawmMoveBackFX();
                }
            }
        }
        else
        {
            if (_parent.inputCtr.moveY > 0)
            {
                _parent.animator.Play("Move_Up");
            }
            else if (_parent.inputCtr.moveY < 0)
            {
                if (_parent.moveHandler.isGrounded)
                {
                    _parent.animator.Play("idle_3_1");
                }
                else
                {
                    _parent.animator.Play("Move_Down");
                }
            }
        }
        // Landing effects fire on the frame moveHandler reports becoming grounded, whatever the
        // direction of input.
        if (_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.effectSpam.SpawnJumpFX();
        }
        if (timeSpamFX >= 0)
        {
            timeSpamFX -= Time.deltaTime;
        }
    }

    void SpawmMoveForwardFX(bool isFlip)
    {
        if (_parent.moveHandler.isGrounded && timeSpamFX < 0)
        {
            _parent.effectSpam.SpawnMoveFX(isFlip);
            // Forward dust can repeat every 0.1 seconds, and back smoke every 0.2 seconds, only
            // while grounded.
            timeSpamFX = 0.1f;
        }
    }

    void SpawmMoveBackFX()
    {
        if (_parent.moveHandler.isGrounded && timeSpamFX < 0)
        {
            _parent.effectSpam.SpawnSmokeFX();
            timeSpamFX = 0.2f;
        }
    }

    public override void CheckNextState()
    {
        if (_parent.inputCtr.blockHold)
        {
            _parent.ChangeState(_parent.blockState);
        }
        else if (_parent.inputCtr.charge)
        {
            _parent.ChangeState(_parent.chargeEnergyState);
        }
        else if (_parent.inputCtr.ki)
        {
            // If CanEnterState refuses, the fighter stays in this state and the lower-priority
            // inputs are not checked this frame.
            if (_parent.normalMoveState.CanEnterState() == true)
            {
                _parent.ChangeState(_parent.normalMoveState);
            }
        }
        else if (_parent.inputCtr.attack)
        {
            _parent.ChangeState(_parent.atkComboState[0]);
        }
        else if (_parent.inputCtr.teleport)
        {
            if (_parent.dashState.CanEnterState() == true)
            {
                _parent.ChangeState(_parent.dashState);
            }
        }
        else if (_parent.inputCtr.moveX == 0 && _parent.inputCtr.moveY == 0)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {
    }
}
