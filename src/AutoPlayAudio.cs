/*
 * Plays the clip on spawn unless muted, then despawns after the longer of lifeTime and clip
 * length.
 */
using UnityEngine;
using PathologicalGames;

public class AutoPlayAudio : MonoBehaviour {


	public AudioSource source;
	public float lifeTime;

	void OnSpawned(SpawnPool spawnedPool)
	{
		if (!InGameManager.I.isMute) {
			source.Play ();
		}
				
		// Example: lifeTime 0.5 and a 2-second clip give a 2-second despawn.
		if (this.lifeTime < source.clip.length) {
			spawnedPool.Despawn (this.transform, source.clip.length);
		} else {
			spawnedPool.Despawn (this.transform, lifeTime);
		}
	}
}
