using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Idle pose that keeps turning toward the opponent. Holding block switches to the block state.
/// </summary>
public class IdleAnimState : BasicState
{
    private PlayerControl _parent;

    public IdleAnimState(PlayerControl fighter)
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

    }

    public override void ExitState()
    {
    }
}
