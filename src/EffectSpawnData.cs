using UnityEngine;

/// <summary>
/// An effect or projectile a move spawns: the prefab, where (offset from the fighter's spawn point),
/// when (timeCreate, seconds into the state), how many pooled copies to preload (numSpamCreate), and
/// whether it removes itself (isAutoDestroy) or the state must despawn it.
/// </summary>
[System.Serializable]
public class EffectSpawnData
{
    public Transform prefab;
    public Vector3 offset;
    public float timeCreate;
    public int numSpamCreate;
    public bool isAutoDestroy;
}
