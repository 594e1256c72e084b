/// <summary>
/// One combo attack: the fighter lunges from spdMax, slowed by friction, for moveTime seconds; the
/// state ends at endTime.
/// </summary>
[System.Serializable]
public class AtkStateData
{
    public float spdMax;
    public float friction;
    public float moveTime;
    public float endTime;
}
