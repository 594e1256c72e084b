using UnityEngine;

/// <summary>
/// Bounds of a battle map in world units, on the object tagged "MAP". Fighters and the camera are
/// kept between left and right, and between ground and sky.
/// </summary>
public class MapInfo : MonoBehaviour
{
    public float ground;
    public float sky;
    public float left;
    public float right;
}
