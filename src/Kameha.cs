using System;
using UnityEngine;

/// <summary>
/// Beam that grows from startPoint toward the opponent and ends the skill when it shrinks below the
/// width of its two end caps.
/// </summary>
public class Kameha : BaseSkill
{
	private Transform myTransform;

	public float moveSpeed = 1f;

	private float moveSpeed2;

	private float orientation = 1f;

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
		// A null collider marks the first use, so the sprite widths are read once and kept across
		// pooled reuses.
		if (beamColliders == null)
		{
			midPointSprRenderer = midPoint.GetComponent<SpriteRenderer>();
			// Each width is the sprite's pixel width divided by 4.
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
		// Adds up until the next StartSkill resets it.
		moveSpeed2 += speed;
	}

	private void FindBeamDirection()
	{
		// A scale of exactly zero counts as facing left.
		orientation = ((!(base.transform.localScale.x > 0f)) ? (-1) : 1);
		nowWidth = startPointWidth + endPointWidth;
		Vector3 position = endPoint.position;
		position = startPoint.position + startPoint.right * orientation * nowWidth;
		endPoint.position = position;
		Vector2 size = beamColliders.size;
		size.x = nowWidth;
		beamColliders.size = size;
		size.y = 0f;
		// The offset is half the width, so the box spans from the pivot to the beam's end.
		size.x = size.x / 2f;
		beamColliders.offset = size;
		Vector3 localScale = midPoint.localScale;
		localScale.x = 1f;
		midPoint.localScale = localScale;
	}

	private void MoveBeamWithCharacter()
	{
		Vector3 vector = startPoint.right * orientation;
		// damageDecay only holds the opponent's push for this frame and is cleared below. For
		// example, moveSpeed2 3 against a push of 5 shrinks the beam by 2 per second.
		nowWidth += (moveSpeed2 - damageDecay) * Time.deltaTime;
		Vector3 position = endPoint.position;
		position = startPoint.position + vector * (nowWidth - 1f);
		endPoint.position = position;
		Vector2 size = beamColliders.size;
		size.x = nowWidth;
		beamColliders.size = size;
		size.y = 0f;
		size.x = size.x / 2f;
		beamColliders.offset = size;
		Vector3 localScale = midPoint.localScale;
		// This is the width left between the caps, in mid sprite widths. For example, (100 - 20 -
		// 20) / 30 = 2. The texture is tiled by the same factor, so it repeats instead of
		// stretching.
		localScale.x = (nowWidth - startPointWidth - endPointWidth) / midPointWidth;
		midPoint.localScale = localScale;
		tempCoord.x = localScale.x;
		midPointSprRenderer.material.mainTextureScale = tempCoord;
		offset.x = Time.time * -5f;
		midPointSprRenderer.material.mainTextureOffset = offset;
		damageDecay = 0f;
		// The opponent has pushed the beam back past its caps.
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
		Vector3 vector = (startPoint.position + endPoint.position) / 2f;
		float num = Vector3.Distance(startPoint.position, endPoint.position);
		Vector2 size = new Vector2(num, height);
		Vector2 origin = vector;
		Vector2 size2 = size;
		Vector3 eulerAngles = startPoint.eulerAngles;
		// A zero distance makes this an overlap test of the rotated box between the two points.
		RaycastHit2D[] array = Physics2D.BoxCastAll(origin, size2, eulerAngles.z, Vector2.zero, 0f, targetMask);
		int num2 = array.Length;
		if (num2 <= 0)
		{
			return;
		}
		for (int i = 0; i < num2; i++)
		{
			if (array[i].transform.Equals(myTransform))
			{
				continue;
			}
			if (array[i].collider.CompareTag("KI_BLAST"))
			{
				array[i].collider.GetComponent<BaseSkill>().GetDestroy();
				continue;
			}
			if (array[i].collider.CompareTag("KI_BEAM"))
			{
				BaseSkill component = array[i].collider.GetComponent<BaseSkill>();
				if (component != null)
				{
					// Only the first beam contact decides the tug-of-war. After that, this beam
					// pushes back only if that first check succeeded.
					if (isOppenentImune)
					{
						if (isMaxWidth)
						{
							component.OppenentPushSpeed(moveSpeed2);
							break;
						}
					}
					else
					{
						isOppenentImune = true;
						// Both beams must have an opponent ahead of them. The break skips the
						// remaining hits this frame.
						if (component.CanHitOppenent() && CanHitOppenent())
						{
							isMaxWidth = true;
							component.OppenentPushSpeed(moveSpeed2);
							SuperSkillReloadParam superSkillReloadParam = new SuperSkillReloadParam(false, true, false);
							Owner.currentState.ReloadState(superSkillReloadParam);
							break;
						}
					}
				}
			}
			HitboxArea component2 = array[i].collider.GetComponent<HitboxArea>();
			if (!(component2 != null))
			{
				continue;
			}
			// The count and timer are shared by all targets: five ticks at least 0.15 s apart,
			// then the final hit. Every hitbox still left in this frame's results also gets the
			// final hit.
			if (skillDamageCounter < 5)
			{
				if (Time.time - skillHitEffectTimer > 0.15f)
				{
					skillDamageCounter++;
					skillHitEffectTimer = Time.time;
					component2.parent.OnGetHit(beamHitData, array[i].point);
					Transform transform = Owner.effectSpam.SpawnPrefab(beamHitData.hitFx);
					transform.position = array[i].point;
				}
				continue;
			}
			isDoneSkill = true;
			component2.parent.OnGetHit(hitData, array[i].point);
			Transform transform2 = Owner.effectSpam.SpawnPrefab(hitData.hitFx);
			transform2.position = array[i].point;
			SuperSkillReloadParam superSkillReloadParam2 = new SuperSkillReloadParam(true, false, false);
			Owner.currentState.ReloadState(superSkillReloadParam2);
		}
	}

	public override bool CanHitOppenent()
	{
		Vector3 vector = startPoint.right * orientation;
		Vector3 position = startPoint.position;
		Vector3 vector2 = position + vector * 1000f;
		// Centred 1000 ahead with length 2000, the box reaches from startPoint to 2000 units
		// forward.
		Vector2 size = new Vector2(1000f * 2f, height);
		Vector2 origin = vector2;
		Vector2 size2 = size;
		Vector3 eulerAngles = startPoint.eulerAngles;
		RaycastHit2D[] array = Physics2D.BoxCastAll(origin, size2, eulerAngles.z, Vector2.zero, 0f, targetMask);
		int num = array.Length;
		if (num > 0)
		{
			for (int i = 0; i < num; i++)
			{
				if (!array[i].transform.Equals(myTransform) && !array[i].collider.CompareTag("KI_BLAST") && !array[i].collider.CompareTag("KI_BEAM") && array[i].collider.GetComponent<HitboxArea>() != null)
				{
					return true;
				}
			}
		}
		return false;
	}
}
