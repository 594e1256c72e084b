using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Spawns a fighter's effects from the shared "InGameEffect" pool and plays matching sounds. Call
/// Init before any other method.
/// </summary>
public class FighterEffectSpam : MonoBehaviour
{
    [Header("Shost Prefabs Object")] public Transform ghostPrefab;

    [Header("Aura Prefabs Object")] public FighterEffectItem auraPrefab;

    public FighterEffectItem chargeKiGround1Prefab;

    public FighterEffectItem chargeKiGround2Prefab;

    [Header("Tranform Aura Prefabs Object")] public FighterEffectItem tranformAuraPrefab;

    [Header("Super Aura Object")] public FighterEffectItem superAuraFx;

    [Header("Move Prefabs Object")] public FighterEffectItem jumpFXPrefab;

    public FighterEffectItem moveFXPrefab;

    public FighterEffectItem smokeFXPrefab;

    [Header("Hit Prefabs Object")] public FighterEffectItem groundSmash;

    public FighterEffectItem blockFxPrefab;

    private Vector3 scaleEffect = Vector3.one;

    private Transform root;

    private Transform spriteTransform;

    private Transform spawnPoint;

    private SpawnPool spawnPool;

    private List<Transform> activeAuraEffects;

    private AudioHandle audioHandle;

    public void Despawn(Transform prefab, float time)
    {
        spawnPool.Despawn(prefab, time);
    }

    public void ActiveSuperAuraFX()
    {
        // This effect is instantiated rather than pooled, and it is not tracked in
        // activeAuraEffects.
        GameObject var = Instantiate(superAuraFx.prefab.gameObject);
        // The return value is ignored because the next line reads spawnPoint, which this call has
        // just moved.
        CalculatorSpawnPosition(superAuraFx.offset);
        var.transform.position = spawnPoint.position;
        var.transform.rotation = spawnPoint.rotation;
        var.transform.localScale = Vector3.Scale(var.transform.localScale, scaleEffect);
        // SetParent keeps the world pose set above, so the effect then follows root.
        var.transform.SetParent(root);
    }


    public void SpawnJumpFX()
    {
        audioHandle.PlaySound(SoundIndex.JUMP);
        var var = spawnPool.Spawn(jumpFXPrefab.prefab);
        var.position = CalculatorSpawnPosition(jumpFXPrefab.offset);
    }

    public void SpawnGroundSmashFX()
    {
    }

    public void DespawnPrefab(Transform prefab)
    {
        spawnPool.Despawn(prefab);
    }

    public void DespawnPrefabs(List<Transform> prefabs)
    {
        for (int i = 0, imax = prefabs.Count; i < imax; i++) spawnPool.Despawn(prefabs[i]);
    }

    public void Init()
    {
        activeAuraEffects = new List<Transform>();
        audioHandle = GetComponent<AudioHandle>();
        // Child 0 is taken as root. The spawn point is parented to it, so offsets follow root's
        // rotation and scale.
        root = transform.GetChild(0);
        spriteTransform = root.Find("SPRITE");
        GameObject gameObject = new GameObject("SpamEffPoint");
        gameObject.transform.SetParent(root);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        spawnPoint = gameObject.transform;
        // The pool must already exist when Init runs.
        spawnPool = PoolManager.Pools["InGameEffect"];
        Transform local = ghostPrefab;
        // Registration is skipped when a pool with that prefab's name exists. When fighters share
        // a prefab, the first registration's preload count is the one that stands.
        RegisterPrefabPool(local, 10, 30);
        RegisterPrefabPool(auraPrefab.prefab, 1, 1);
        RegisterPrefabPool(tranformAuraPrefab.prefab, 1, 1);
        RegisterPrefabPool(chargeKiGround1Prefab.prefab, 1, 1);
        RegisterPrefabPool(chargeKiGround2Prefab.prefab, 1, 1);
        RegisterPrefabPool(jumpFXPrefab.prefab, 1, 5);
        RegisterPrefabPool(smokeFXPrefab.prefab, 1, 20);
        RegisterPrefabPool(moveFXPrefab.prefab, 1, 20);
        RegisterPrefabPool(groundSmash.prefab, 1, 1);
        RegisterPrefabPool(blockFxPrefab.prefab, 1, 10);
    }

    public void ShowAura(bool isShow, bool isOnGround, Color auraColor)
    {
        if (isShow)
        {
            audioHandle.PlaySound(SoundIndex.KI_CHARGE_START);
            audioHandle.PlaySound(SoundIndex.KI_CHARGE_LOOP);
            Transform var = spawnPool.Spawn(auraPrefab.prefab);
            // Pooled instances keep their last colour, so the colour is set on every spawn.
            var.GetComponent<SpriteRenderer>().color = auraColor;
            var.position = spriteTransform.position;
            var.localRotation = root.localRotation;
            // Scaling from the prefab's own localScale stops a reused instance from compounding
            // its scale.
            var.localScale = Vector3.Scale(auraPrefab.prefab.localScale, scaleEffect);
            // Hiding despawns everything in this list, including items added by ShowAuraTranform.
            activeAuraEffects.Add(var);
            if (isOnGround)
            {
                Transform var2 = spawnPool.Spawn(chargeKiGround1Prefab.prefab);
                var2.position = CalculatorSpawnPosition(chargeKiGround1Prefab.offset);
                activeAuraEffects.Add(var2);
                Transform var3 = spawnPool.Spawn(chargeKiGround2Prefab.prefab);
                var3.position = CalculatorSpawnPosition(chargeKiGround2Prefab.offset);
                activeAuraEffects.Add(var3);
            }
        }
        else
        {
            audioHandle.StopSoundSmooth(SoundIndex.KI_CHARGE_LOOP);
            // Every tracked effect is despawned before the list is cleared, so repeated shows
            // without a hide are all removed.
            for (int i = activeAuraEffects.Count, j = 0; j < i; j++) spawnPool.Despawn(activeAuraEffects[j]);
            activeAuraEffects.Clear();
        }
    }

    public void SpawnMoveFX(bool isFlip)
    {
        Transform var = spawnPool.Spawn(moveFXPrefab.prefab);
        var.position = CalculatorSpawnPosition(moveFXPrefab.offset);
        // flipX is set on every spawn because a reused instance keeps its previous flip.
        var.GetComponent<SpriteRenderer>().flipX = isFlip;
    }

    public void SpawnSmokeFX()
    {
        Transform var = spawnPool.Spawn(smokeFXPrefab.prefab);
        var.position = CalculatorSpawnPosition(smokeFXPrefab.offset);
    }

    public void SpawnBlockFX(Vector3 position)
    {
        Transform var = spawnPool.Spawn(blockFxPrefab.prefab);
        var.position = position;
    }

    private void RegisterPrefabPool(Transform prefab, int preloadAmount = 1, int limitAmount = 1)
    {
        // Pools are keyed by prefab name, so two different prefabs with the same name share the
        // first registration.
        if (!spawnPool.prefabPools.ContainsKey(prefab.name.ToString()))
        {
            PrefabPool var = new PrefabPool(prefab);
            var.preloadAmount = preloadAmount;
            // Despawned instances are kept for reuse instead of being destroyed.
            var.cullDespawned = false;
            spawnPool.CreatePrefabPool(var);
        }
    }

    /// <summary>
    /// Adds the offset in world space, ignoring root's rotation and scale.
    /// </summary>
    public Vector3 CalculatorSpawnPosition2(Vector3 offset)
    {
        return root.position + offset * 1f;
    }

    public void SetBodySize(Vector3 body)
    {
    }

    public Transform SpawnPrefab(Transform prefab)
    {
        return spawnPool.Spawn(prefab);
    }

    public void ShowAuraTranform(bool isShow, Color auraColor)
    {
        if (isShow)
        {
            Transform var = spawnPool.Spawn(tranformAuraPrefab.prefab);
            var.GetComponent<SpriteRenderer>().color = auraColor;
            var.position = spriteTransform.position;
            var.localRotation = root.localRotation;
            var.localScale = Vector3.Scale(tranformAuraPrefab.prefab.localScale, scaleEffect);
            activeAuraEffects.Add(var);
        }
        else
        {
            // This also despawns ki-charge effects from ShowAura but does not stop the charge loop
            // sound.
            for (int i = activeAuraEffects.Count, j = 0; j < i; j++) spawnPool.Despawn(activeAuraEffects[j]);
            activeAuraEffects.Clear();
        }
    }

    public void AddNewPrefab(Transform prefab, int preloadAmount = 1, int limitAmount = 1)
    {
        RegisterPrefabPool(prefab, preloadAmount, limitAmount);
    }

    /// <summary>
    /// The offset is in root's local space. The shared spawn point stays at the last offset. For
    /// example, an unrotated, unscaled root at (2,0,0) with offset (0,-1,0) gives (2,-1,0).
    /// </summary>
    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        spawnPoint.localPosition = offset;
        return spawnPoint.position;
    }
}
