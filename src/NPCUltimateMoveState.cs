/*
 * Runs an NPC's ultimate attack. Entry spends KI, faces the enemy, fixes the skill direction and
 * starts a timer. Once the timer passes chargeEnergyTime, a single projectile spawns, and until
 * then the NPC can be dash-attacked. Effects that do not destroy themselves are kept in
 * prepareFxSpawn and auraFxSpawn; a lasting projectile joins the aura list and clears the prepare
 * effects. ExitState despawns whatever remains and reports task completion to the AI.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NPCUltimateMoveState : BasicState {
    private NpcControl _parent;
	private float _runStateTime;
    private UltimateMoveData stateData;
	/// <summary>
	/// These lists hold effects that do not destroy themselves; this state must despawn them.
	/// </summary>
	List<Transform> prepareFxSpawn = new List<Transform>();
	List<Transform> auraFxSpawn = new List<Transform>();
	bool isSpawnProjectile;
	int spawnPrepareFxIndex;
	int spawnAuraFxIndex;
	
	/// <summary>
	/// Captured once on entry, so every spawned effect shares one direction even if the fighter
	/// turns.
	/// </summary>
	Vector3 atkDirection;
	bool hitUltimateMove;

	float _pushUltimateMoveSpd;
	BaseSkill superSkill;

    public NPCUltimateMoveState(NpcControl fighter) {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;
    }
	
	public override void LoadData () {
		stateData = _parent.currentPowerData.ultimateMoveData;
		AddPrefabs();
	}

	void AddPrefabs () {
		for (int i = 0 ; i < stateData.prepareFx.Length ; i ++) _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab , stateData.prepareFx[i].numSpamCreate);

		for (int i = 0 ; i < stateData.auraFx.Length ; i ++) _parent.effectSpam.AddNewPrefab(stateData.auraFx[i].prefab , stateData.auraFx[i].numSpamCreate);

		// Only one projectile prefab is registered, matching the single projectile spawned per
		// entry.
		_parent.effectSpam.AddNewPrefab(stateData.projectile.prefab , stateData.projectile.numSpamCreate);
	}

	public override void ReloadState (ReloadStateParam reloadData) {
		// A null parameter changes nothing. Otherwise, a lost push contest hides the push button
		// and applies the COUNTER_SUPER_ATK hit to this NPC.
		if (reloadData != null) {
			SuperSkillReloadParam ssParam = reloadData as SuperSkillReloadParam;
			if (ssParam.isLosehitFight) {
				SingletonMono<InGameGUI>.I.pushBtn.SetActive(false);
				_parent.OnGetHit(_parent.GetHitData(HitDataIndexName.COUNTER_SUPER_ATK), Vector3.zero);
			}
		}
	}

	public override void ExcuseState () {
		_runStateTime += Time.deltaTime;
		// isSpawnProjectile fires the projectile once per entry. The test is strict, so with
		// chargeEnergyTime 1.5 it fires on the first frame whose timer exceeds 1.5, not at exactly
		// 1.5.
		if (!isSpawnProjectile && _runStateTime > stateData.chargeEnergyTime) { isSpawnProjectile = true; SpawnProjectile(); }
		// While the timer is below chargeEnergyTime, this fighter can be dash-attacked. PlayerDashState
		// checks this flag on the opponent.
		_parent.canBeDashAtk = _runStateTime < stateData.chargeEnergyTime;
	}

	public override void CheckNextState () {
		// hitUltimateMove is cleared on entry. While it is set, the state does not leave after
		// endTime.
		if (hitUltimateMove) return;
		if (_runStateTime <= stateData.endTime) return;
		_parent.ChangeState(_parent.idleState);
	}

	public override void ExitState () {
		// ExcuseState stops updating the flag after exit, so it is cleared here to close the dash
		// window.
		_parent.canBeDashAtk = false;
		_parent.aiControl.CompleteTask();
		if (auraFxSpawn.Count > 0) {
			_parent.effectSpam.DespawnPrefabs(auraFxSpawn); 
			auraFxSpawn.Clear();
		}
		if (prepareFxSpawn.Count > 0) {
			_parent.effectSpam.DespawnPrefabs(prepareFxSpawn); 
			prepareFxSpawn.Clear();
		}
		
	}

	void SpawnPrepareEffect(int _index) {
		Transform myTrans;
		myTrans = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
		myTrans.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
		myTrans.right    = atkDirection;
		// Auto-destroying effects are not tracked because they remove themselves.
		if (stateData.prepareFx[_index].isAutoDestroy) return;

		prepareFxSpawn.Add(myTrans);

	}

	public override void EnterState () {
		_parent.KI           -= stateData.kiCost;
		_parent.audioHandle.PlaySound(SoundIndex.POWER_TIME_0);
		_parent.ForceFacingEnemy();
		_parent.animator.Play("Skill_Ultimate_4");

		atkDirection = _parent.GetSkillDirection();
		_runStateTime = 0f;

		spawnAuraFxIndex = 0;
		spawnPrepareFxIndex = 0;
		isSpawnProjectile = false;
		hitUltimateMove = false;
	}

	void SpawnProjectile() {
		_parent.audioHandle.PlaySound(SoundIndex.SUPERSTAR_ONE_3);
		Transform myTrans = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
		myTrans.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
		myTrans.right    = atkDirection;

		superSkill = myTrans.GetComponent<BaseSkill>();
		superSkill.StartSkill(_parent);


		// A lasting projectile replaces the prepare effects. It joins auraFxSpawn for removal at
		// exit, and the prepare effects are despawned now.
		if (!stateData.projectile.isAutoDestroy) {
			auraFxSpawn.Add(myTrans);

			if (prepareFxSpawn.Count > 0) {
				_parent.effectSpam.DespawnPrefabs(prepareFxSpawn); 
				prepareFxSpawn.Clear();
			}

		}
	}

	void SpawnAuraEffect(int _index){
		Transform myTrans;
		myTrans = _parent.effectSpam.SpawnPrefab(stateData.auraFx[_index].prefab);
		myTrans.position = _parent.CalculatorSpawnPosition(stateData.auraFx[_index].offset);
		myTrans.right    = atkDirection;
		if (stateData.auraFx[_index].isAutoDestroy) return;

		auraFxSpawn.Add(myTrans);


	}

	/// <summary>
	/// This uses the same kiCost that EnterState subtracts.
	/// </summary>
	public override bool CanEnterState () { return _parent.KI >= stateData.kiCost; }
}
