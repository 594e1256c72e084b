/*
 * Drives an afterimage trail. While running, Update calls SpawnTrailPart every third unpaused
 * frame and fades the listed parts so that newer ones are more opaque. FadeAndDespawn waits
 * trailLifeFrames frames, then removes a part from the list and returns it to the InGameEffect
 * pool. RunGhostFx sets the trail colour and its peak alpha.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class GhostEffect : MonoBehaviour
{
    public Transform ghostPrefabs;
    private SpawnPool spawnPool;
    public SpriteRenderer spriteRenderer;
    private bool isRunning;
    private Transform cachedTransform;
    private Color color = new Color(255f, 255f, 255f, 100f);

    private float baseAlpha;

    private int spawnCooldown;

    private List<SpriteRenderer> trailParts = new List<SpriteRenderer>();

    private int trailLifeFrames = 15;

    private void Start()
    {
        cachedTransform = transform;
        spawnPool = PoolManager.Pools["InGameEffect"];
        baseAlpha = color.a;
    }

    public void SetSprSortingOrder(int order)
    {
    }

    public void RunGhostFx(Color _color)
    {
        isRunning = true;
        color = _color;
        baseAlpha = color.a;
    }

    public void StopGhostFx()
    {
        isRunning = false;
    }

    private void Update()
    {
        if (Time.timeScale == 0f)
        {
            return;
        }
        if (isRunning)
        {
            if (spawnCooldown <= 0)
            {
                SpawnTrailPart();
                // Two idle frames follow each spawn, so a part is requested every third frame.
                spawnCooldown = 2;
            }
            else
            {
                spawnCooldown--;
            }
            // Walks from the newest part at the end of the list to the oldest, lowering alpha by
            // an equal step each time. Example: baseAlpha 0.6 with three parts gives 0.4, 0.2 and
            // 0.
            float alpha = baseAlpha;
            float alphaStep = baseAlpha / trailParts.Count;
            for (int i = trailParts.Count - 1; i >= 0; i--)
            {
                alpha -= alphaStep;
                color.a = alpha;
                trailParts[i].color = color;
            }
        }
    }

    private void SpawnTrailPart()
    {
    }

    private IEnumerator FadeAndDespawn(SpriteRenderer trailPartRenderer)
    {
        int count = trailLifeFrames;
        while (count > 0)
        {
            count--;
            yield return null;
        }
        trailParts.Remove(trailPartRenderer);
        spawnPool.Despawn(trailPartRenderer.transform);
       
    }
}
