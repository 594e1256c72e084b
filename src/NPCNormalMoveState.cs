/*
 * Drives an NPC's normal attack. Entering spends KI, faces the enemy and restarts a timer.
 * ExcuseState then spawns one particle effect and one projectile once the timer passes their
 * timeCreate values, and after endTime the AI's NormalMoveThinging picks what follows. isLeftHand
 * flips on every exit or ResetMove, which decides whether the animation plays. LoadData must run
 * first to read normalMoveData and register its prefabs.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NPCNormalMoveState : BasicState {
    private NpcControl _parent;
	private bool isLeftHand = false;
    
    private float _runStateTime;
    private NormalMoveData stateData;

    private bool isSpawnParticle = false;
    private bool isSpawnProjectile = false;

    public NPCNormalMoveState(NpcControl fighter) {
        _stateID = StateID.NormalMoveStateID;
        _parent = fighter;
    }

    //-------------------------------------------------------------------------------------------------------------
    public override void ExcuseState () {
        _runStateTime += Time.deltaTime;

        // The flags make each spawn happen once per entry or ResetMove, even though the timer
        // stays past the threshold on later frames.
        if (_runStateTime > stateData.particleFx.timeCreate && !isSpawnParticle) {
            SpawnParticleFX();
            isSpawnParticle = true;
        }
            if (_runStateTime > stateData.projectile.timeCreate && !isSpawnProjectile) {
                SpawnProjectile();
                isSpawnProjectile = true;
            }
    }
    public override void LoadData() {
        stateData = _parent.currentPowerData.normalMoveData;
        // Registers pooled instances ahead of use: 5 for the projectile and 3 for the particle
        // effect.
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 52);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 97);
    }
	public override void EnterState () {
        // KI is reduced without clamping, so CanEnterState is expected to have passed first.
        _parent.KI       -= (ObscuredFloat)stateData.kiCost;
        _runStateTime = 0f;
        isSpawnParticle = isSpawnProjectile = false;
        _parent.ForceFacingEnemy();

        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_MOVE);

		if(isLeftHand) { _parent.animator.Play("Normal_Skill_4"); }
	}



    void SpawnProjectile() {
        Transform myTrans = _parent.effectSpam.SpawnPrefab( stateData.projectile.prefab );
        myTrans.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        // The projectile points along GetSkillDirection, and StartSkill receives this NPC.
        myTrans.right = _parent.GetSkillDirection();
        myTrans.GetComponent<BaseSkill>().StartSkill(_parent);
    }
    void SpawnParticleFX () { 
        Transform myTrans = _parent.effectSpam.SpawnPrefab( stateData.particleFx.prefab );
        myTrans.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        myTrans.right    = _parent.GetSkillDirection();
    }

    public override void CheckNextState () {
        if (_runStateTime <= stateData.endTime) return;
		_parent.aiControl.NormalMoveThinging(); 
    }
	/// <summary>
	/// This uses the same kiCost that EnterState and ResetMove subtract.
	/// </summary>
	public override bool CanEnterState () { return _parent.KI >= stateData.kiCost; }
	public override void ExitState () { isLeftHand = !isLeftHand; }

    /// <summary>
    /// Restarts the move in place without passing through ExitState and EnterState. It therefore
    /// toggles the hand itself, charges KI again and clears both spawn flags so both spawns repeat.
    /// It runs no CanEnterState test, so the caller decides whether KI suffices.
    /// </summary>
    public void ResetMove() {
        isLeftHand = !isLeftHand;
        _parent.KI       -= (ObscuredFloat)stateData.kiCost;
        _runStateTime = 0f;
        isSpawnParticle = isSpawnProjectile = false;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.AURA);
		if(isLeftHand) { _parent.animator.Play("Normal_Skill_7"); }
    }
}
