/*
 * Moves a pooled projectile along its right axis and raycasts the coming frame's path first, so
 * fast movement cannot skip past a target. Hitting a KI_BLAST-tagged collider destroys both
 * projectiles. Any other hit passes the counter-attack hit data to a HitboxArea's parent if there
 * is one, then despawns, and OnDespawning spawns the hit effect.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class CounterKi : BaseSkill
{
    public float moveSpeed = 500f;
    public float lifeTime = 5f;

    private Transform tf;
    private bool hasTrigger;
    private HitData hitData;

    void Start()
    {
        tf = transform;
    }

    public override void StartSkill(BaseCharacter owner_)
    {
        base.StartSkill(owner_);
        hitData = Owner.GetHitData(HitDataIndexName.COUNTER_ATK);
    }

    void Update()
    {
        // The speed is in units per second, and the same delta sets the raycast length before the
        // move is applied.
        Vector3 delta = tf.right * moveSpeed * Time.deltaTime;
        Detector(delta);
        tf.position += delta;
    }

    void Detector(Vector2 distance)
    {
        RaycastHit2D hit = Physics2D.Raycast(tf.position, tf.right, distance.magnitude, targetMask);

        if (hit)
        {
            hasTrigger = true;

            if (hit.collider.CompareTag("KI_BLAST"))
            {
                hit.collider.GetComponent<BaseSkill>().GetDestroy();
                Owner.effectSpam.DespawnPrefab(tf);
                return;
            }

            HitboxArea hitbox = hit.collider.GetComponent<HitboxArea>();
            if (hitbox != null)
            {
                hitbox.parent.OnGetHit(hitData, tf.position);
            }

            Owner.effectSpam.DespawnPrefab(tf);
        }
    }

    public override void GetDestroy()
    {
        Owner.effectSpam.DespawnPrefab(transform);
    }

    void OnDespawning(SpawnPool _spawnPool)
    {
        if(hasTrigger)
        {
            var hitFx = Owner.effectSpam.SpawnPrefab(hitData.hitFx);
            hitFx.position = tf.position;
        }
    }

    void OnSpawned(SpawnPool _spawnPool)
    {
        // Pooled instances are reused, so the flag is cleared here; otherwise a timed-out despawn
        // would show a stale hit effect.
        hasTrigger = false;
        _spawnPool.Despawn(transform, lifeTime);
    }
}
