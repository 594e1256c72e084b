/*
 * Runs a counter move for a PlayerControl. EnterState plays a prepare animation with a ghost trail
 * and allows counter attacks, but nothing else happens until ReloadState arms the counter. Once
 * armed, the timer restarts and ExcuseState spawns each configured projectile when the timer
 * passes its timeCreate. CheckNextState then returns the player to idle after counterTime.
 * LoadData must run before use, because it reads counterStateData and registers its prefabs with
 * the effect spawner.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CounterState2 : BasicState {
    private PlayerControl _parent;
    private float _runStateTime;
    private float _counterSpeed;
    private Vector2 _counterDirection;
	private bool counterActive = false;
	private CounterStateData stateData;

	int spawnProjectileIndex;
	int spawnFXIndex;

	/// <summary>
	/// canCounterAtk stays true for the whole stay in this state, and only ExitState clears it.
	/// </summary>
	public override void EnterState () {
		_parent.canCounterAtk = true;
        _parent.animator.Play("Counter_prepare");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(SoundIndex.DASH_STEED);
		counterActive = false;
        _runStateTime = 291F;

		spawnProjectileIndex = 0;
		spawnFXIndex = 0;
        _counterSpeed = stateData.spd;
        _counterDirection = _parent.GetAtkDirection();
	}

    /// <summary>
    /// This is called when a counter triggers. Resetting the timer here makes the projectile
    /// timeCreate values and counterTime count from this moment, not from entry.
    /// </summary>
    public override void ReloadState (ReloadStateParam reloadData = null) {
        counterActive = true;
        _runStateTime = 0F;
        _parent.animator.Play("Push");
        _parent.ghostEffect.StopGhostFx();

        _parent.ForceFacingEnemy();
    }

	/// <summary>
	/// The projectile is aimed along the current attack direction, and StartSkill is handed this
	/// player.
	/// </summary>
	void SpawnProjectile(int _index) {
		Transform myTrans = _parent.effectSpam.SpawnPrefab( stateData.projectile[_index].prefab );
		myTrans.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
		myTrans.right    = _parent.GetAtkDirection();
		myTrans.GetComponent<BaseSkill>().StartSkill(_parent);
	}

	public override void CheckNextState () {
        // Until ReloadState sets counterActive, the state never leaves by its own timing.
        if (!counterActive) return;
        if (_runStateTime <= stateData.counterTime) return;
		_parent.ChangeState(_parent.idleState);
	}

	/// <summary>
	/// Registers every particle, effect and projectile prefab with the instance count from its
	/// data, so later spawns can reuse them.
	/// </summary>
	void AddPrefabs () {
		for (int i = 0 ; i < stateData.particleFx.Length ; i ++) _parent.effectSpam.AddNewPrefab(stateData.particleFx[i].prefab , stateData.particleFx[i].numSpamCreate);

		for (int i = 0 ; i < stateData.effectPrefabs.Length ; i ++) _parent.effectSpam.AddNewPrefab(stateData.effectPrefabs[i].prefab , stateData.effectPrefabs[i].numSpamCreate);

		for (int i = 0 ; i < stateData.projectile.Length ; i ++) _parent.effectSpam.AddNewPrefab(stateData.projectile[i].prefab , stateData.projectile[i].numSpamCreate);
	}

	public override void ExitState () {
		_parent.canCounterAtk = false;
        _parent.ghostEffect.StopGhostFx();
	}

	void SpawnFX(int _index) {
		Transform myTrans = _parent.effectSpam.SpawnPrefab( stateData.particleFx[_index].prefab );
		myTrans.position  = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
		myTrans.right     = _parent.GetAtkDirection();
	}
	

	public override void ExcuseState () {
		// The timer advances even before the counter is armed.
		_runStateTime += Time.deltaTime;
		if (!counterActive) return;

		int projectileMaxLenght  = stateData.projectile.Length;
		// spawnProjectileIndex only moves forward, so each projectile spawns at most once per
		// entry. Looping up to the array length lets several due projectiles fire in one frame;
		// for example, timeCreate 0 and 0.05 both fire at timer 0.1. The first projectile still in
		// the future blocks all later ones, so entries should be ordered by timeCreate.
		for (int i = 0 ; i < projectileMaxLenght ; i ++) {
			if (spawnProjectileIndex < projectileMaxLenght) {
				if (_runStateTime >= stateData.projectile[spawnProjectileIndex].timeCreate) {
					SpawnProjectile(spawnProjectileIndex);
					spawnProjectileIndex++;
				}
			}
		}
	}

	public override void LoadData () {
		stateData = _parent.currentPowerData.counterStateData;
		AddPrefabs();
	}
}
