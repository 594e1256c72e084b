/*
 * Runs a beam attack that grows from startPoint in the facing direction, stretching a three-piece
 * sprite and a box collider to the current length each frame. StartSkill caches widths and hit
 * data, resets per-use state and lays out the shortest beam. Update then grows the beam and
 * overlap-tests along it until the skill ends. Rival beams trade speeds through OppenentPushSpeed
 * and OwnerPushSpeed, which feed that growth.
 */
using System;
using UnityEngine;

public class Kameha : BaseSkill
{
	private Transform myTransform;

	public float moveSpeed = 1f;

	private float moveSpeed2;

	/// <summary>
	/// Facing sign, +1 or -1, taken from the sign of localScale.x.
	/// </summary>
	private float orientation = 1f;

	/// <summary>
	/// Growth removed for one frame only; a rival beam sets it and each growth step clears it.
	/// </summary>
	private float damageDecay;

	public float height;

	public Transform startPoint;

	public Transform midPoint;

	public Transform endPoint;

	private float startPointWidth;

	private float midPointWidth;

	private float endPointWidth;

	private float nowWidth;

	private Vector2 offset = new Vector2(0f, 0f);

	private Vector2 tempCoord = new Vector2(1f, 1f);

	private SpriteRenderer midPointSprRenderer;

	private BoxCollider2D beamColliders;

	private PathologicalGames.SpawnPool effectSpam;

	private HitData beamHitData;

	private HitData hitData;

	private int skillDamageCounter;

	private bool isMaxWidth;

	private float skillHitEffectTimer;

	private bool isDoneSkill;

	/// <summary>
	/// Set on the first contact with another beam so the clash test runs once per use.
	/// </summary>
	private bool isOppenentImune;

	public Kameha()
	{
	}

	private void Start()
	{
		myTransform = base.transform;
	}

	public override void StartSkill(BaseCharacter _owner)
	{
		base.StartSkill(_owner);
		hitData = Owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);
		beamHitData = Owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_1);
		// Components are looked up on the first use only; later pooled uses keep the cached
		// values.
		if (beamColliders == null)
		{
			midPointSprRenderer = midPoint.GetComponent<SpriteRenderer>();
			// A cap's width is a quarter of its sprite's pixel width, e.g. 64 px gives 16.
			startPointWidth = startPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4f;
			midPointWidth = midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4f;
			endPointWidth = endPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4f;
			beamColliders = base.GetComponent<BoxCollider2D>();
		}
		moveSpeed2 = moveSpeed;
		damageDecay = 0f;
		skillHitEffectTimer = 0f;
		skillDamageCounter = 0;
		isMaxWidth = false;
		isDoneSkill = false;
		isOppenentImune = false;
		FindBeamDirection();
	}

	public override void OppenentPushSpeed(float speed)
	{
		damageDecay = speed;
	}

	public override void OwnerPushSpeed(float speed)
	{
		moveSpeed2 += speed;
	}

	/// <summary>
	/// Lays out the shortest beam: the start and end caps only, with the collider at that length
	/// and the middle piece at unit scale.
	/// </summary>
	private void FindBeamDirection()
	{
		orientation = (base.transform.localScale.x > 0f) ? 1 : -1;
		nowWidth = startPointWidth + endPointWidth;
		endPoint.position = startPoint.position + startPoint.right * orientation * nowWidth;
		Vector2 size = beamColliders.size;
		size.x = nowWidth;
		beamColliders.size = size;
		size.y = 0f;
		// Offsetting by half the width makes the collider span from the origin forward along local
		// x.
		size.x = size.x / 2f;
		beamColliders.offset = size;
		Vector3 localScale = midPoint.localScale;
		localScale.x = 1f;
		midPoint.localScale = localScale;
	}

	private void MoveBeamWithCharacter()
	{
		Vector3 direction = startPoint.right * orientation;
		// If a rival's push exceeds moveSpeed2, the beam shrinks.
		nowWidth += (moveSpeed2 - damageDecay) * Time.deltaTime;
		endPoint.position = startPoint.position + direction * (nowWidth - 1f);
		Vector2 size = beamColliders.size;
		size.x = nowWidth;
		beamColliders.size = size;
		size.y = 0f;
		size.x = size.x / 2f;
		beamColliders.offset = size;
		Vector3 localScale = midPoint.localScale;
		// The middle piece fills the gap between the caps, e.g. length 52 with 16-wide caps and an
		// 8-wide middle gives (52-32)/8 = 2.5. The texture scale matches, so it tiles, and the
		// offset scrolls it.
		localScale.x = (nowWidth - startPointWidth - endPointWidth) / midPointWidth;
		midPoint.localScale = localScale;
		tempCoord.x = localScale.x;
		midPointSprRenderer.material.mainTextureScale = tempCoord;
		offset.x = Time.time * -5f;
		midPointSprRenderer.material.mainTextureOffset = offset;
		// A rival must push again every frame to keep slowing this beam.
		damageDecay = 0f;
		// Pushed back past its own caps, the beam has lost and the owner's state reloads.
		if (nowWidth < startPointWidth + endPointWidth)
		{
			SuperSkillReloadParam superSkillReloadParam = new SuperSkillReloadParam(true, true, true);
			Owner.currentState.ReloadState(superSkillReloadParam);
		}
	}

	private void Update()
	{
		if (!isDoneSkill)
		{
			MoveBeamWithCharacter();
			BeamHit();
		}
	}

	private void poolEffect(PathologicalGames.SpawnPool _pool)
	{
		effectSpam = _pool;
	}

	private void BeamHit()
	{
		// Zero cast distance makes this an overlap test over the segment between the two points.
		Vector3 center = (startPoint.position + endPoint.position) / 2f;
		Vector2 size = new Vector2(Vector3.Distance(startPoint.position, endPoint.position), height);
		RaycastHit2D[] hits = Physics2D.BoxCastAll(center, size, startPoint.eulerAngles.z, Vector2.zero, 0f, targetMask);
		if (hits.Length <= 0)
		{
			return;
		}
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].transform.Equals(myTransform))
			{
				continue;
			}
			if (hits[i].collider.CompareTag("KI_BLAST"))
			{
				hits[i].collider.GetComponent<BaseSkill>().GetDestroy();
				continue;
			}
			if (hits[i].collider.CompareTag("KI_BEAM"))
			{
				BaseSkill otherBeam = hits[i].collider.GetComponent<BaseSkill>();
				if (otherBeam != null)
				{
					if (isOppenentImune)
					{
						if (isMaxWidth)
						{
							otherBeam.OppenentPushSpeed(moveSpeed2);
							break;
						}
					}
					else
					{
						isOppenentImune = true;
						// The clash starts only if both beams have a character ahead. Otherwise
						// later contacts with beams do nothing.
						if (otherBeam.CanHitOppenent() && CanHitOppenent())
						{
							isMaxWidth = true;
							otherBeam.OppenentPushSpeed(moveSpeed2);
							SuperSkillReloadParam superSkillReloadParam = new SuperSkillReloadParam(false, true, false);
							Owner.currentState.ReloadState(superSkillReloadParam);
							break;
						}
					}
				}
			}
			HitboxArea hitbox = hits[i].collider.GetComponent<HitboxArea>();
			if (hitbox == null)
			{
				continue;
			}
			// The first five contacts deal tick damage, spaced more than 0.15 s apart across all
			// targets. The next contact after that deals the final hit at once and stops Update.
			if (skillDamageCounter < 5)
			{
				if (Time.time - skillHitEffectTimer > 0.15f)
				{
					skillDamageCounter++;
					skillHitEffectTimer = Time.time;
					hitbox.parent.OnGetHit(beamHitData, hits[i].point);
					Transform hitFx = Owner.effectSpam.SpawnPrefab(beamHitData.hitFx);
					hitFx.position = hits[i].point;
				}
				continue;
			}
			isDoneSkill = true;
			hitbox.parent.OnGetHit(hitData, hits[i].point);
			Transform finalHitFx = Owner.effectSpam.SpawnPrefab(hitData.hitFx);
			finalHitFx.position = hits[i].point;
			SuperSkillReloadParam endSkillParam = new SuperSkillReloadParam(true, false, false);
			Owner.currentState.ReloadState(endSkillParam);
		}
	}

	public override bool CanHitOppenent()
	{
		// A 2000-long box centred 1000 ahead spans from startPoint to 2000 units forward, whatever
		// the beam's current length.
		Vector3 direction = startPoint.right * orientation;
		Vector3 center = startPoint.position + direction * 1000f;
		Vector2 size = new Vector2(1000f * 2f, height);
		RaycastHit2D[] hits = Physics2D.BoxCastAll(center, size, startPoint.eulerAngles.z, Vector2.zero, 0f, targetMask);
		if (hits.Length > 0)
		{
			for (int i = 0; i < hits.Length; i++)
			{
				if (!hits[i].transform.Equals(myTransform) && !hits[i].collider.CompareTag("KI_BLAST") && !hits[i].collider.CompareTag("KI_BEAM") && hits[i].collider.GetComponent<HitboxArea>() != null)
				{
					return true;
				}
			}
		}
		return false;
	}
}
