/*
 * Keeps an NPC idle: it plays the idle animation on entry, turns to face the enemy every frame,
 * and leaves the choice of the next state to the AI's IdleStateThinking, also every frame.
 */
using UnityEngine;

public class NPCIdleState: BasicState
{
    private NpcControl _parent; // lấy được những cái gì từ player

    public NPCIdleState(NpcControl fighter)
    {
        _stateID = StateID.IdleStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        _parent.animator.Play("idle_1_1");
    }
    public override void ExcuseState()
    {
        _parent.UpdateFacingEnemy();
    }
    public override void CheckNextState()
    {
        _parent.aiControl.IdleStateThinking();
    }
    public override void ExitState()
    {
    }
}
