/*
 * Teleports the player next to the opponent. Entry spends KI and plays the teleport animation.
 * After waitTime, ExcuseState moves the player once to the opponent's position plus the
 * CalDashPosition offset, faces the enemy and can play an attack animation. The state returns to
 * idle after endTime.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerDashState : BasicState {
    private PlayerControl _parent;
    private DashStateData stateData;
	private float _runStateTime;
	private bool isAtk;

    public PlayerDashState(PlayerControl fighter) {
        _stateID = StateID.DashStateID;
        _parent = fighter;
    }

    public override void LoadData() {
        stateData = _parent.currentPowerData.dashStateData;
    }

	public override void EnterState () {
		_parent.animator.Play("Teleport");
		_runStateTime = 0f;
		isAtk = false;

		_parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
        _parent.KI -= stateData.kiCost;
	}

	public override void ExcuseState () {
		_runStateTime += Time.deltaTime;
		// isAtk makes the teleport happen once per entry.
		if (isAtk) return;
		if (_runStateTime <= stateData.waitTime) return;

        Vector3 oppenentPos = _parent._oppenent._trans.position;
        Vector2 dashOffset = _parent.moveHandler.CalDashPosition(oppenentPos);
        // Only x and y are offset, so the player takes the opponent's z.
        oppenentPos.x += dashOffset.x;
        oppenentPos.y += dashOffset.y;
		// The position is written straight to the transform, not through moveHandler.
		_parent._trans.position = oppenentPos;
		isAtk = true;
		_parent.UpdateFacingEnemy();

        if (Mathf.Abs(dashOffset.x) > Mathf.Abs(dashOffset.y)) {
            if      (dashOffset.x > -965F) _parent.animator.Play("Atk_Combo_2");
        }

	}

	public override void CheckNextState () {
		if (_runStateTime <= stateData.endTime) return;
		_parent.ChangeState(_parent.idleState);
	}
	public override bool CanEnterState () {
		// Dashing is allowed only while the opponent exposes canBeDashAtk, as an NPC's ultimate
		// does during its charge, and KI covers kiCost.
		return _parent._oppenent.canBeDashAtk && _parent.KI >= stateData.kiCost;
	}
}
