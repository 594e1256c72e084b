/*
 * Raises the player's KI at 20 per second, clamped to maxKI, while the charge input stays held.
 * The first frame with waitTime at or below zero also starts the aura, the animation and a camera
 * shake, once per entry. If KI is full on entry and the player is at max power level, no charging
 * happens.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Charging KI while the charge key is held. A block press switches to the counter state at any time.
/// </summary>
public class PlayerChargeEnergyState : BasicState {
    private PlayerControl _parent;
	bool isActiveCharge;
	float waitTime;
	bool isMaxKi;

    public PlayerChargeEnergyState(PlayerControl fighter) {
        _stateID = StateID.ChargeEnergyStateID;
        _parent = fighter;
    }

	public override void CheckNextState () {
		// Block press is tested first, so it wins over a released charge input in the same frame.
		if (_parent.inputCtr.blockPress) {
            _parent.ChangeState(_parent.counterState);
            return;
        }
		if (!_parent.inputCtr.charge) _parent.ChangeState(_parent.idleState);
	}

    public override void ExcuseState() {
		if (isMaxKi) return;
		// For example, KI 95 plus 20 × 0.5 gives 105, which is clamped to a maxKI of 100.
		_parent.KI = Mathf.Clamp(_parent.KI + 20f * Time.deltaTime, 0f, _parent.currentPowerData.maxKI);
		if (isActiveCharge) return;
		// isActiveCharge is reset on entry, so this start-up runs at most once per entry; waitTime
		// is not reset in this state.
		if (waitTime <= 0f) {
			isActiveCharge = true;
			SingletonMono<CameraFxHandle>.I.ShakeNormal();
			_parent.animator.Play("buff_power_0_7_7");
			_parent.effectSpam.ShowAuraTranform(false , Color.white);
			_parent.effectSpam.ShowAura(true , _parent.moveHandler.isGrounded , _parent.currentPowerData.kiColor);
			waitTime -= Time.deltaTime;
		}
	}

    public override void EnterState () {
    	isMaxKi = false;
		isActiveCharge = false;
		if (_parent.KI >= _parent.currentPowerData.maxKI) {
			if (_parent.isMaxPowerLevel) {
				isMaxKi = true;
				_parent.animator.Play("idle_5_5");
			}
		}
	}

	public override void ExitState () {
		_parent.effectSpam.ShowAuraTranform(false , Color.white);
		// Both aura effects are hidden on exit, whether or not they were shown.
		_parent.effectSpam.ShowAura(false , true , Color.white);
	}
}
