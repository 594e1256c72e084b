/*
 * Dash attack: the fighter lunges along the attack direction with friction-decayed speed until it
 * lands a hit or moveTime runs out. ReloadState marks the hit, which stops the dash and restarts
 * the timer. The ending is then timed from the strike by endAtkTime.
 */
using UnityEngine;

public class PlayerSuperMoveState : BasicState
{
    private PlayerControl _parent;
  
    private float _runStateTime;
    private float _pushSpeed;
    private Vector2 _atkDirection;
    private bool _isHitOP;
  
    private SuperMoveData stateData;

    public PlayerSuperMoveState(PlayerControl fighter)
    {
        _stateID = StateID.SuperMoveStateID;
        _parent = fighter;
    }


    public override void LoadData()
    {
        stateData = _parent.currentPowerData.superMoveData;
    }


    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
        if (!_isHitOP)
        {
            if (_runStateTime < stateData.moveTime)
            {
                Vector2 velocity = _atkDirection * _pushSpeed * Time.deltaTime;
                _parent.moveHandler.moveATK(velocity);

                // Giảm tốc
                if (_pushSpeed > 0f)
                {
                    // With spdMax 20, friction 4 and deltaTime 0.05, the speed falls to 20 -
                    // 4*20*0.05 = 16 on the next frame.
                    _pushSpeed -= stateData.friction * _pushSpeed * Time.deltaTime;
                }
            }
        }
    }

    public override void CheckNextState()
    {
        if (_isHitOP)
        {
            // endAtkTime counts from the hit, because ReloadState reset the timer to zero.
            if (_runStateTime > stateData.endAtkTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
        // A dash that hits nothing ends once moveTime has passed.
        else if (_runStateTime > stateData.moveTime)
        {
            _parent.ChangeState(_parent.idleState);
        }

    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        // Xoá bóng ma
        _parent.ghostEffect.StopGhostFx();

        _isHitOP = true;
        // Because the timer resets here, each further call restarts the strike window.
        _runStateTime = 0f;

        _parent.animator.Play("Atk_Strong_8");

        _parent.audioHandle.PlaySound(stateData.atkSound);

    }
    

    public override void EnterState()
    {
        _runStateTime = 0f;
        _pushSpeed = stateData.spdMax;

        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;

        _parent.animator.Play("Atk_Strong_Dash");
        // The ghost trail runs during the dash; both ReloadState and ExitState stop it.
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);

        _parent.audioHandle.PlaySound(stateData.pushSound);

        SingletonMono<CameraFxHandle>.I.ShakeShort();
    }

    public override void ExitState()
    {
        // Xoá bóng ma
        _parent.ghostEffect.StopGhostFx();
    }
}
