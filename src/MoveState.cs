/*
 * Movement state that eases the fighter's velocity toward the stick input. Vertical steering
 * applies only when the opponent is in a certain direction, and the state hands over to blocking
 * while block is held. Ground dust spawns are throttled by a shared timer.
 */
using UnityEngine;

public class MoveState : BasicState
{
    private PlayerControl _parent;
    private Vector2 _velocity;
    /// <summary>
    /// Used as the lerp rate. At 60 frames per second t = 15/60 = 0.25, so the velocity closes a
    /// quarter of the gap to its target each frame.
    /// </summary>
    private float smoothedMovementFactor = 15f;
    private Vector2 moveSpeed;
    private float timeSpamFX;

    private void SpawmMoveForwardFX(bool isFlip)
    {
        if (_parent.moveHandler.isGrounded == false)
            return;

        // Throttle: dust spawns only once the timer has reached 0.06 seconds, and each spawn
        // resets the timer to zero.
        if (timeSpamFX >= 0.06f)
        {
            timeSpamFX = 0f;

            // Spawn vệt chạy đất
            _parent.effectSpam.SpawnMoveFX(isFlip);
        }
    }

    public override void LoadData()
    {
        moveSpeed = _parent.currentPowerData.moveSpd;
    }

    public override void EnterState()
    {
        _velocity = _parent.moveHandler.velocity;
    }

    public override void ExcuseState()
    {
        // Dịch chuyển qua lại Theo trục X
        _velocity.x = Mathf.Lerp(_velocity.x, _parent.inputCtr.moveX * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);

        // Dịch chuyển qua lại Theo trục Y nếu đối thủ ở trên hoặc dưới
        if (_parent.GetOpDirection().y < -0.4f)
        {
            // Runs only when the opponent direction's y is under -0.4 and moveY is above -0.9; the
            // target is then half the vertical speed.
            if (_parent.inputCtr.moveY > -0.9f)
            {
                     _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y / 2f), Time.deltaTime * smoothedMovementFactor);
            }
        }
    }

    private void UpdateAnimation()
    {
        if (Mathf.Abs(_parent.inputCtr.moveX) >= Mathf.Abs(_parent.inputCtr.moveY)) // Nếu chỉ di chuyển trái phải
        {
            if (_parent.inputCtr.moveX > 0.1f)
            {
                // Tiến
                if (_parent.isFacingRight)
                {
                    _parent.animator.Play("Move_Forward");
                    SpawmMoveForwardFX(false);
                }
            }
        }
    }

    private void SpawmMoveBackFX()
    {
        if (_parent.moveHandler.isGrounded == false)
            return;

        if (timeSpamFX >= 0.06f)
        {
            timeSpamFX = 0f;

            // Spawn vệt chạy đất
            _parent.effectSpam.SpawnSmokeFX();
        }
    }

    public override void ExitState()
    { }


    public override void CheckNextState()
    {
        if (_parent.inputCtr.blockHold)
        {
            _parent.ChangeState(_parent.blockState);
        }
    }

}
