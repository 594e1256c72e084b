/*
 * Handles one hit of the player's attack combo, chosen by comboIndex into atkData. Entry pushes
 * the player along the attack direction at spdMax, slowing linearly by friction until moveTime,
 * and ReloadState stops the push on a hit or a block. After endTime the player returns to the move
 * state. A landed hit recovers KI on exit unless KI is already full.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerAtkComboState : BasicState {
	private int _comboIndex;
    private PlayerControl _parent;
	private float _runStateTime;
    private AtkStateData stateData;

    float _atkSpeed;
    bool _isHitOP;
	bool _isHitBlock;
    Vector2 _atkDirection;

    public PlayerAtkComboState(PlayerControl fighter, int comboIndex) {
        _stateID = StateID.AtkComboStateID;
        _parent = fighter;
        // comboIndex picks this state's AtkStateData in LoadData.
        _comboIndex = comboIndex;
    }

	public override void ExcuseState () {
        _runStateTime += Time.deltaTime;
        if (_isHitOP) return;
		if (_isHitBlock) return;
        if (_runStateTime < stateData.moveTime) {
            Vector2 pushForce = _atkDirection * _atkSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(pushForce);
            // Deceleration is linear: spdMax 10 with friction 40 reaches zero after 0.25 s. The
            // check comes before the subtraction, so the last step can end just below zero.
            if (_atkSpeed > 0F) _atkSpeed -= stateData.friction * Time.deltaTime;
        }
	}

    public override void LoadData() {
        stateData = _parent.currentPowerData.atkData[_comboIndex];
    }

	public override void EnterState () {
        _runStateTime = 0f;
        _atkSpeed =  stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _isHitBlock = false;
        if (_comboIndex == 0) _parent.animator.Play("Atk_Combo_3");

	}

    public override void ReloadState (ReloadStateParam reloadData) {
        // The parameter is read as an AtkReloadParam carrying the hit and block results.
        AtkReloadParam atkParam = reloadData as AtkReloadParam;
        _isHitOP = atkParam.isHitOP;
        _isHitBlock = atkParam.isHitBlock;
    }

	public override void CheckNextState () {
        if (_runStateTime <= stateData.endTime) return;
		_parent.ChangeState(_parent.moveState);
	}


	public override void ExitState () {
        _parent.ghostEffect.StopGhostFx();
        // KI is recovered only after a landed hit, and not when KI is already at maxKI.
        if (!_isHitOP) return;
		if (_parent.KI >= _parent.currentPowerData.maxKI) return;
        _parent.RecoveryKI();
	}
}
