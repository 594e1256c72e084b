/*
 * Handles an NPC's death. If the NPC is grounded on entry, it plays the die animation,
 * ground-smash effect and sound, faces the enemy, and tells InGameGUI to show the death. An
 * airborne entry does none of this; instead each frame lowers _velocity.y by gravity while the NPC
 * stays off the ground.
 */
using UnityEngine;
public class NPCDeadState : BasicState
{
    private NpcControl _parent;

    private float gravity;
    private float friction;
    private Vector2 _velocity;

    public NPCDeadState(NpcControl fighter)
    {
        _stateID = StateID.DeadStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        if (_parent.moveHandler.isGrounded)
        {
            _parent.animator.Play("Hit_die");
            _parent.effectSpam.SpawnGroundSmashFX();
            _parent.UpdateFacingEnemy();
            _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);

            SingletonMono<InGameGUI>.I.startShowDeadOne = true;

        }
    }
    public override void ExcuseState()
    {
        if (!_parent.moveHandler.isGrounded)
        {
            _velocity.y -= gravity * Time.deltaTime;

            // Horizontal friction applies only above the fixed x threshold, and only while
            // airborne.
            if (_velocity.x > 1340f)
                _velocity.x -= friction * Time.deltaTime;
        }
    }
}
