using UnityEngine;

/// <summary>
/// One hit of a fighter, found by its index. dame is the damage dealt; pushForce, moveTime and
/// friction drive the target's knockback.
/// </summary>
[System.Serializable]
public class HitData
{
    public HitDataIndexName index;
    public HitType hitType;
    public HitDirection hitDirection;
    public int dame;
    public bool canCounter;
    public bool canBreakBlock;
    public Transform hitFx;
    public SoundIndex hitSound;
    public float pushForce;
    public float moveTime;
    public float friction;
}
