/*
 * Holds an NPC in a block. Entry plays a sound and the block animation. ExcuseState counts
 * blockTime down, and once it falls below zero the AI's current task is ended. ReloadState turns
 * the NPC to face the enemy and lets the AI react.
 */
using UnityEngine;

public class NPCBlockState : BasicState
{
    private NpcControl _parent;
    /// <summary>
    /// Not reset on entry. SetBlockTime and ApplyBlockTime only ever raise it, so a leftover -0.1
    /// followed by a call with 0.5 gives 0.5.
    /// </summary>
    private float blockTime;

    public NPCBlockState(NpcControl fighter)
    {
        _stateID = StateID.BlockStateID;
        _parent = fighter;
    }


    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
        _parent.aiControl.BlockStateThinking();
    }
    public void SetBlockTime(float time)
    {
        if (blockTime < time)
        {
            blockTime = time;
        }
    }
    public override void EnterState()
    {
        _parent.audioHandle.PlaySound(SoundIndex.JUMP);
        _parent.animator.Play("Block");
    }
    public override void ExcuseState()
    {
        blockTime -= Time.deltaTime;
    }
    public override void CheckNextState()
    {
        if (blockTime < 0f)
        {
            _parent.aiControl.EndCurrentTask();
        }
    }
    public override void ExitState()
    {

    }
    public void ApplyBlockTime(float time)
    {
        if (blockTime < time)
        {
            blockTime = time;
        }
    }
}
