/// <summary>
/// How hard a hit lands: Normal and Broken use the normal hit reaction, Hard the hard one.
/// </summary>
public enum HitType
{
    Normal,
    Hard,
    Broken
}
