/// <summary>
/// Direction of a hit. The hit states treat Vertical apart, and every value but None shakes the
/// camera.
/// </summary>
public enum HitDirection
{
    None,
    Vertical
}
