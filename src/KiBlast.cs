/*
 * Moves a pooled projectile along its right vector, checking ahead before each step. It despawns
 * on its first masked contact or after lifeTime. Character hitboxes take damage, another ki blast
 * is removed too, and the impact effect appears only if something was hit.
 */
using PathologicalGames;
using UnityEngine;

public class KiBlast : BaseSkill
{
	public float moveSpeed = 500f;

	public float lifeTime = 5f;

	private Transform myTransform;

	private bool isDamage;

	private HitData hitData;

	public KiBlast()
	{
	}

	private void Start()
	{
		myTransform = base.transform;
	}

	public override void StartSkill(BaseCharacter owner_)
	{
		base.StartSkill(owner_);
		hitData = Owner.GetHitData(HitDataIndexName.NORMAL_MOVE);
	}

	/// <summary>
	/// Each spawn clears the previous hit flag and schedules the timed despawn.
	/// </summary>
	private void OnSpawned(PathologicalGames.SpawnPool _pool)
	{
		isDamage = false;
		_pool.Despawn(base.transform, lifeTime);
	}

	private void OnDespawning(PathologicalGames.SpawnPool _pool)
	{
		if (isDamage)
		{
			Transform hitFx = Owner.effectSpam.SpawnPrefab(hitData.hitFx);
			hitFx.position = myTransform.position;
		}
	}

	public override void GetDestroy()
	{
		Owner.effectSpam.DespawnPrefab(base.transform);
	}

	private void Update()
	{
		Vector3 step = myTransform.right * moveSpeed * Time.deltaTime;
		// Casting the full step before moving stops fast shots passing through thin colliders in
		// one frame.
		CheckIsHit(step);
		myTransform.position += step;
	}

	private void CheckIsHit(Vector2 heading)
	{
		RaycastHit2D hit = Physics2D.Raycast(myTransform.position, myTransform.right, heading.magnitude, targetMask);
		if (hit)
		{
			isDamage = true;
			if (hit.collider.CompareTag("KI_BLAST"))
			{
				hit.collider.GetComponent<BaseSkill>().GetDestroy();
				Owner.effectSpam.DespawnPrefab(myTransform);
				return;
			}
			HitboxArea hitbox = hit.collider.GetComponent<HitboxArea>();
			if (hitbox != null)
			{
				hitbox.parent.OnGetHit(hitData, myTransform.position);
			}
			Owner.effectSpam.DespawnPrefab(myTransform);
		}
	}
}
