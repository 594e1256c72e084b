/*
 * Runs a counter move in two phases that share one timer. After EnterState the fighter slides
 * along its attack direction, with speed shrinking by friction each frame until moveTime. If
 * ReloadState is never called, the state ends after endTime and goes into block or idle. A
 * ReloadState call switches to the active phase: the timer restarts, projectiles and particle
 * effects spawn as their timeCreate passes, and idle follows after counterTime. LoadData must run
 * before EnterState, because EnterState reads stateData.spd.
 */
using UnityEngine;

public class PlayerCounterState : BasicState
{
	private PlayerControl _parent;
	private Vector2 _counterDirection = Vector2.zero;
	private float _runStateTime;
	private float _counterSpeed;
	private bool counterActive;
	private CounterStateData stateData;

	/// <summary>
	/// Counts the entries already spawned. With timeCreate values 0.1 and 0.3, the first frame past
	/// 0.1 spawns entry 0 and moves this to 1, and entry 1 follows after 0.3.
	/// </summary>
	private int spawnProjectileIndex;
	private int spawnFXIndex;

	public PlayerCounterState(PlayerControl fighter)
	{
		_stateID = StateID.CounterStateID;
		_parent = fighter;
	}

	public override void EnterState()
	{
		_parent.canCounterAtk = true;
		_parent.animator.Play("Counter_prepare");
		_parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
		_parent.audioHandle.PlaySound(SoundIndex.COUNTER);
		counterActive = false;
		_runStateTime = 0;
		spawnProjectileIndex = 0;
		spawnFXIndex = 0;

		_counterSpeed = stateData.spd;
		_counterDirection = _parent.GetAtkDirection();
	}

	public override void LoadData()
	{
		stateData = _parent.currentPowerData.counterStateData;

		//sinh source trước
		AddPrefabs();
	}

	public override void ReloadState(ReloadStateParam reloadData = null)
	{
		// Restarting the timer makes counterTime and every timeCreate count from this call, not
		// from EnterState.
		counterActive = true;
		_runStateTime = 0;
		_parent.animator.Play("Push");
		_parent.ghostEffect.StopGhostFx();
		_parent.ForceFacingEnemy();
	}

	public override void ExcuseState()
	{
		if (counterActive)
		{
			for (int i = 0; i < stateData.projectile.Length; i++)
			{
				if (stateData.projectile[i].timeCreate < _runStateTime && spawnProjectileIndex <= i)
				{
					SpawnProjectile(i);
					spawnProjectileIndex++;
				}
			}

			for (int i = 0; i < stateData.particleFx.Length; i++)
			{
				if (stateData.particleFx[i].timeCreate < _runStateTime && spawnFXIndex <= i)
				{
					SpawnFX(i);
					spawnFXIndex++;
				}
			}
		}
		else if (_runStateTime < stateData.moveTime)
		{
			Vector2 velocity = _counterDirection * _counterSpeed * Time.deltaTime;
			_parent.moveHandler.moveATK(velocity);
			// Friction multiplies the speed once per frame, so spd 10 with friction 0.9 moves at
			// 10, 9 and 8.1 on successive frames.
			_counterSpeed *= stateData.friction;
		}
		else
		{
			_parent.ghostEffect.StopGhostFx();
		}
		_runStateTime += Time.deltaTime;
	}

	public override void CheckNextState()
	{
		if (counterActive)
		{
			if (_runStateTime > stateData.counterTime)
			{
				_parent.ChangeState(_parent.idleState);
			}
		}
		else if (_runStateTime > stateData.endTime)
		{
			// Holding block when an unused counter ends goes straight into blocking.
			if (_parent.inputCtr.blockHold)
			{
				_parent.ChangeState(_parent.blockState);
			}
			else
			{
				_parent.ChangeState(_parent.idleState);
			}
		}
	}

	void AddPrefabs()
	{
		for (int i = 0; i < stateData.particleFx.Length; i++)
		{
			// Adds each prefab to effectSpam here, so the later SpawnPrefab calls use prefabs that
			// were already added.
			_parent.effectSpam.AddNewPrefab(stateData.particleFx[i].prefab, 1, 5);
		}

		for (int i = 0; i < stateData.projectile.Length; i++)
		{
			_parent.effectSpam.AddNewPrefab(stateData.projectile[i].prefab, 1, 5);
		}
	}

	public override void ExitState()
	{
		// canCounterAtk is true only between EnterState and ExitState.
		_parent.canCounterAtk = false;
		_parent.ghostEffect.StopGhostFx();
	}

	void SpawnFX(int _index)
	{
		Transform newParticle = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
		newParticle.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
		newParticle.right = _parent.GetAtkDirection();
	}

	void SpawnProjectile(int _index)
	{
		Transform newProjectile = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
		newProjectile.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
		newProjectile.right = _parent.GetAtkDirection();
		// The spawned prefab must carry a BaseSkill component, which is started with this fighter
		// passed in.
		newProjectile.GetComponent<BaseSkill>().StartSkill(_parent);
	}
}
