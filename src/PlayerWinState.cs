using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's win state, the player's side of NPCWinState. It records the win, applies gravity
/// until the controller lands, then plays the landing animation.
/// </summary>
public class PlayerWinState : BasicState {
    private PlayerControl _parent;
	private float gravity;

    Vector2 _velocity;

    public PlayerWinState(PlayerControl fighter) {
        _stateID = StateID.WinStateID;
        _parent = fighter;
    }

    public override void EnterState () {
        SingletonMono<GameManager>.I.isWin = true;
        _parent.StopFacingEnemy();
        if (_parent.moveHandler.isGrounded) { _parent.animator.Play("Tranform_7_5"); }

    }

    public override void ExcuseState () {
        if (!_parent.moveHandler.isGrounded) {
            // Gravity changes velocity by gravity * dt, and the move then shifts position by
            // velocity * dt.
            _velocity.y -= gravity * Time.deltaTime;
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            // Velocity is read back from moveHandler, so the next frame continues from what was
            // actually applied.
            _velocity = _parent.moveHandler.velocity;
            if (_parent.moveHandler.becameGroundedThisFrame) _parent.animator.Play("Tranform_8_1");
        }
    }
}
