/*
 * Spawns and positions a fighter's visual effects from a shared pool and plays matching sounds.
 * Init must run first: it caches the fighter's root child and that child's SPRITE child, creates a
 * SpamEffPoint anchor under root, looks up the InGameEffect pool and registers each prefab. Most
 * spawn methods place effects through CalculatorSpawnPosition, which moves that anchor to a local
 * offset and reads back its world position. Aura effects are collected in one list, and hiding
 * through either aura method empties that list.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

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

    /// <summary>
    /// Per-axis multiplier applied to aura and super aura scale; a value of one leaves the prefab
    /// scale unchanged.
    /// </summary>
    private Vector3 scaleEffect = Vector3.one;

    private Transform root;

    private Transform spriteTransform;

    private Transform spawnPoint;

    private SpawnPool spawnPool;

    /// <summary>
    /// Aura and ground charge effects now on screen. ShowAura and ShowAuraTranform share this list,
    /// so hiding through either despawns entries added by both.
    /// </summary>
    private List<Transform> activeAuraEffects;

    private AudioHandle audioHandle;

    /// <summary>
    /// Returns the instance to the pool after the given delay in seconds instead of at once.
    /// </summary>
    public void Despawn(Transform prefab, float time)
    {
        spawnPool.Despawn(prefab, time);
    }

    public void ActiveSuperAuraFX()
    {
        // Created with Instantiate rather than taken from the pool, then parented to root so it
        // follows the fighter's movement and flip.
        GameObject superAura = Instantiate(superAuraFx.prefab.gameObject);
        // Called for its side effect of moving spawnPoint; the next lines read the anchor directly
        // to copy both its position and its rotation.
        CalculatorSpawnPosition(superAuraFx.offset);
        superAura.transform.position = spawnPoint.position;
        superAura.transform.rotation = spawnPoint.rotation;
        superAura.transform.localScale = Vector3.Scale(superAura.transform.localScale, scaleEffect);
        superAura.transform.SetParent(root);
    }


    public void SpawnJumpFX()
    {
        audioHandle.PlaySound(SoundIndex.JUMP);
        var jumpFx = spawnPool.Spawn(jumpFXPrefab.prefab);
        jumpFx.position = CalculatorSpawnPosition(jumpFXPrefab.offset);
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
        // Expects the fighter's first child to be the root that carries rotation and flip, with a
        // child named SPRITE under it.
        root = transform.GetChild(0);
        spriteTransform = root.Find("SPRITE");
        GameObject spawnPointObject = new GameObject("SpamEffPoint");
        // Parenting the anchor to root makes the offsets passed to CalculatorSpawnPosition follow
        // root's rotation and scale.
        spawnPointObject.transform.SetParent(root);
        spawnPointObject.transform.localPosition = Vector3.zero;
        spawnPointObject.transform.localScale = new Vector3(1f, 1f, 1f);
        spawnPoint = spawnPointObject.transform;
        // The InGameEffect pool must already exist in PoolManager.Pools before Init runs.
        spawnPool = PoolManager.Pools["InGameEffect"];
        // The second argument is the preload count, the number of instances created up front.
        RegisterPrefabPool(ghostPrefab, 10, 30);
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
            Transform aura = spawnPool.Spawn(auraPrefab.prefab);
            aura.GetComponent<SpriteRenderer>().color = auraColor;
            // The aura is centred on the sprite and takes root's local rotation, so it faces the
            // same way as the fighter.
            aura.position = spriteTransform.position;
            aura.localRotation = root.localRotation;
            // Scale is recomputed from the prefab on each spawn, so a reused pooled instance does
            // not build on its earlier scaling.
            aura.localScale = Vector3.Scale(auraPrefab.prefab.localScale, scaleEffect);
            activeAuraEffects.Add(aura);
            // Ground charge effects go into the same list, so hiding the aura removes them too.
            if (isOnGround)
            {
                Transform groundFx1 = spawnPool.Spawn(chargeKiGround1Prefab.prefab);
                groundFx1.position = CalculatorSpawnPosition(chargeKiGround1Prefab.offset);
                activeAuraEffects.Add(groundFx1);
                Transform groundFx2 = spawnPool.Spawn(chargeKiGround2Prefab.prefab);
                groundFx2.position = CalculatorSpawnPosition(chargeKiGround2Prefab.offset);
                activeAuraEffects.Add(groundFx2);
            }
        }
        else
        {
            audioHandle.StopSoundSmooth(SoundIndex.KI_CHARGE_LOOP);
            // Despawns everything in the list, including effects added by ShowAuraTranform, then
            // empties it so a second hide finds nothing to despawn.
            for (int i = 0; i < activeAuraEffects.Count; i++) spawnPool.Despawn(activeAuraEffects[i]);
            activeAuraEffects.Clear();
        }
    }

    public void SpawnMoveFX(bool isFlip)
    {
        Transform moveFx = spawnPool.Spawn(moveFXPrefab.prefab);
        moveFx.position = CalculatorSpawnPosition(moveFXPrefab.offset);
        // Set on every spawn because pooled instances keep the flip from their last use.
        moveFx.GetComponent<SpriteRenderer>().flipX = isFlip;
    }

    public void SpawnSmokeFX()
    {
        Transform smokeFx = spawnPool.Spawn(smokeFXPrefab.prefab);
        smokeFx.position = CalculatorSpawnPosition(smokeFXPrefab.offset);
    }

    public void SpawnBlockFX(Vector3 position)
    {
        Transform blockFx = spawnPool.Spawn(blockFxPrefab.prefab);
        // The given world position is used as is, with no offset or anchor.
        blockFx.position = position;
    }

    private void RegisterPrefabPool(Transform prefab, int preloadAmount = 1, int limitAmount = 1)
    {
        // Pools are keyed by prefab name, so a prefab that is already registered, for example by
        // another fighter, is skipped and its first preload count stands.
        if (!spawnPool.prefabPools.ContainsKey(prefab.name.ToString()))
        {
            PrefabPool prefabPool = new PrefabPool(prefab);
            prefabPool.preloadAmount = preloadAmount;
            // Keeps despawned instances instead of culling them back toward the preload count.
            prefabPool.cullDespawned = false;
            spawnPool.CreatePrefabPool(prefabPool);
        }
    }

    public Vector3 CalculatorSpawnPosition2(Vector3 offset)
    {
        // Adds the offset in world space, so unlike CalculatorSpawnPosition it ignores root's
        // rotation and flip.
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
            Transform tranformAura = spawnPool.Spawn(tranformAuraPrefab.prefab);
            tranformAura.GetComponent<SpriteRenderer>().color = auraColor;
            tranformAura.position = spriteTransform.position;
            tranformAura.localRotation = root.localRotation;
            tranformAura.localScale = Vector3.Scale(tranformAuraPrefab.prefab.localScale, scaleEffect);
            activeAuraEffects.Add(tranformAura);
        }
        else
        {
            for (int i = 0; i < activeAuraEffects.Count; i++) spawnPool.Despawn(activeAuraEffects[i]);
            activeAuraEffects.Clear();
        }
    }

    public void AddNewPrefab(Transform prefab, int preloadAmount = 1, int limitAmount = 1)
    {
        // Lets other code register extra prefabs, using the same name check as Init.
        RegisterPrefabPool(prefab, preloadAmount, limitAmount);
    }

    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        // Turns an offset in root's local space into a world position by moving the shared anchor.
        // Example: root at (2,0,0), flipped with scale (-1,1,1) and no rotation, with offset
        // (0.5,-1,0), gives (1.5,-1,0). The anchor keeps this offset until the next call.
        spawnPoint.localPosition = offset;
        return spawnPoint.position;
    }
}
