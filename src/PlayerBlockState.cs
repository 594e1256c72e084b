/*
 * Holds the player in a block pose while the block input is held and returns to idle on release.
 * ReloadState only turns the player toward the enemy.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerBlockState : BasicState {
    private PlayerControl _parent;

    public PlayerBlockState(PlayerControl fighter) {
        _stateID = StateID.BlockStateID;
        _parent = fighter;
    }

    public override void ReloadState (ReloadStateParam reloadData = null) {
        _parent.ForceFacingEnemy();
    }

	public override void EnterState () {
        _parent.audioHandle.PlaySound(SoundIndex.JUMP);
		_parent.animator.Play("Block");
	}

    public override void CheckNextState () {
        // This is checked every frame, so releasing block ends the state at the next check.
        if (_parent.inputCtr.blockHold) return;
        _parent.ChangeState(_parent.idleState);
    }

    public override void ExitState() {  }
}
