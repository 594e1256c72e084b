/*
 * Schedules each pooled effect to despawn lifeTime seconds after it spawns.
 */
using UnityEngine;
using PathologicalGames;

public class AutoDestroyFX : MonoBehaviour {

	public float lifeTime = 1f;

	void OnSpawned(SpawnPool spawnedPool)
	{
		spawnedPool.Despawn(this.transform, lifeTime);
	}

}
