/*
 * Plays a victory pose for an NPC. If the NPC is grounded on entry, the pose starts at once.
 * Otherwise ExcuseState applies gravity until it lands and then plays the landing animation.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NPCWinState : BasicState {
    private NpcControl _parent;
	private float gravity;

    Vector2 _velocity;

    public NPCWinState(NpcControl fighter) {
        _stateID = StateID.WinStateID;
        _parent = fighter;
    }

    public override void EnterState () {
        // Clears GameManager's isWin flag when this NPC enters its win state.
        SingletonMono<GameManager>.I.isWin = false;
        _parent.StopFacingEnemy();
        if (_parent.moveHandler.isGrounded) { _parent.animator.Play("Tranform_7_5"); }

    }

    public override void ExcuseState () {
        if (!_parent.moveHandler.isGrounded) {
            _velocity.y -= gravity * Time.deltaTime;
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            // Reads back the handler's velocity after the move, so the next frame continues from
            // what the handler reports.
            _velocity = _parent.moveHandler.velocity;
            if (_parent.moveHandler.becameGroundedThisFrame) _parent.animator.Play("Tranform_8_1");
        }
    }
}
