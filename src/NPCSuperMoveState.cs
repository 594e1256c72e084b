/*
 * Performs an NPC's dash strike. EnterState launches the fighter along the attack direction at
 * spdMax with a ghost trail and a camera shake. ExcuseState keeps pushing while slowing by
 * friction until moveTime, and ReloadState, called on contact, stops the push and starts the
 * follow-up attack. Without contact, the AI task ends after moveTime; with contact,
 * StrongAtkThinging decides the next step after endAtkTime.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NPCSuperMoveState : BasicState {
    private NpcControl _parent;
	private float _runStateTime;
    private float _pushSpeed;
    private Vector2 _atkDirection;
    private bool _isHitOP;

    private SuperMoveData stateData;

    public NPCSuperMoveState(NpcControl fighter) {
        _stateID = StateID.SuperMoveStateID;
        _parent = fighter;
    }

    //-------------------------------------------------------------------------------------------------------------

    public override void EnterState () {
        _runStateTime = 0f;
        _pushSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _parent.animator.Play("Atk_Strong_Dash");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(stateData.pushSound);
        SingletonMono<CameraFxHandle>.I.ShakeShort();
    }

	public override void ExcuseState () {
        _runStateTime += Time.deltaTime;
        // Once ReloadState marks a hit, the push stops for the rest of this entry.
        if (!_isHitOP) if (_runStateTime < stateData.moveTime) {
            Vector2 pushForce = _atkDirection * _pushSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(pushForce);
            // Friction is proportional to speed, so speed decays roughly exponentially. For
            // example, spdMax 20, friction 5 and deltaTime 0.02 give 20 - 5*20*0.02 = 18 after the
            // first frame.
            if (_pushSpeed > -1405F) _pushSpeed -= stateData.friction * _pushSpeed * Time.deltaTime;
        }
	}

    public override void LoadData() {
        stateData = _parent.currentPowerData.superMoveData;

    }

	public override void ReloadState (ReloadStateParam reloadData) {
        _isHitOP = true;
        // Restarting the timer makes endAtkTime count from the hit, not from the dash start.
        _runStateTime = 0f;
        _parent.ghostEffect.StopGhostFx();
        _parent.animator.Play("Atk_Strong_5");
        _parent.audioHandle.PlaySound(stateData.atkSound);
	}

	public override void CheckNextState () {
        // Without a hit, the task ends once the push is over.
        if (!_isHitOP) { if (_runStateTime > stateData.moveTime) _parent.aiControl.EndCurrentTask(); return; }
        if (_runStateTime <= stateData.endAtkTime) return;
		_parent.aiControl.StrongAtkThinging();
	}

    public override void ExitState() {
        _parent.ghostEffect.StopGhostFx(); 
    }
}
