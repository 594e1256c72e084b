using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Idle pose that keeps turning toward the opponent. Holding block switches to the block state;
/// movement or an action hands over to the move state, which dispatches.
/// </summary>
public class PlayerIdleState : BasicState
{
    private PlayerControl _parent;

    public PlayerIdleState(PlayerControl fighter)
    {
        _stateID = StateID.IdleStateID;
        _parent = fighter;
    }


    public override void LoadData()
    { }

    public override void EnterState()
    {
        _parent.animator.Play("idle_5_5");
    }

    public override void ExcuseState()
    {
        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        if (_parent.inputCtr.blockHold)
        {
            _parent.ChangeState(_parent.blockState);
        }
        else if (_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0 || _parent.inputCtr.attack || _parent.inputCtr.ki || _parent.inputCtr.charge || _parent.inputCtr.teleport)
        {
            _parent.ChangeState(_parent.moveState);
        }

    }

    public override void ExitState()
    {
    }
}
