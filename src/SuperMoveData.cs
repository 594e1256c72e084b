/// <summary>
/// The strong attack: a push from spdMax, slowed by friction, for moveTime seconds; the attack ends
/// at endAtkTime. pushSound plays as the push starts and atkSound when it hits.
/// </summary>
[System.Serializable]
public class SuperMoveData
{
    public float spdMax;
    public float friction;
    public float moveTime;
    public float endAtkTime;
    public SoundIndex pushSound;
    public SoundIndex atkSound;
}
