using UnityEngine;

/// <summary>
/// A fighter effect prefab and its offset from the fighter's spawn point.
/// </summary>
[System.Serializable]
public class FighterEffectItem
{
    public Transform prefab;
    public Vector3 offset;
}
