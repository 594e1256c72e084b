/*
 * Handles the player's death. If the player is grounded on entry, it plays the death animation,
 * ground-smash effect and sound, and sets InGameGUI's startShowDeadOne. While the player is
 * airborne, ExcuseState updates _velocity with gravity and friction.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerDeadState : BasicState {
    private PlayerControl _parent;
	private float gravity;
	private float friction;

    Vector2 _velocity;

    public PlayerDeadState(PlayerControl fighter) {
        _stateID = StateID.DeadStateID;
        _parent = fighter;
    }

	//-------------------------------------------------------------------------------------------------------------
	public override void EnterState () {
        // The break makes the body run at most once, so this loop acts as a single isGrounded
        // test.
        while(_parent.moveHandler.isGrounded) {
			_parent.animator.Play("Hit_die");
			_parent.effectSpam.SpawnGroundSmashFX();
			_parent.UpdateFacingEnemy();
			_parent.audioHandle.PlaySound(SoundIndex.SMASH_DIE);
			SingletonMono<InGameGUI>.I.startShowDeadOne = true;
			break;
		}
	}

	public override void ExcuseState () {
		if (!_parent.moveHandler.isGrounded) {
			_velocity.y -= gravity * Time.deltaTime;
			// Friction always lowers x, whatever the direction of travel.
			if (_velocity.x > -245F) _velocity.x -= friction * Time.deltaTime;
		}
	}
}
