using UnityEngine;

/// <summary>
/// One power level of a fighter: its stats, its hits, the data of each of its moves and its sounds.
/// A fighter has one asset per level, named in ConfigFighterRecord.level_data.
/// </summary>
public class CharacterInfo : ScriptableObject
{
    public string fighterName;
    /// <summary>
    /// Skin name given to SpineAnimator.ChangeSkin.
    /// </summary>
    public string animatorController;

    public int maxHP;
    public int def;
    public float maxKI;
    public Vector2 moveSpd;

    public Color ghostColor;
    public Color kiColor;

    public HitData[] hitDataList;

    /// <summary>
    /// One entry per combo attack, indexed by the attack state's combo index.
    /// </summary>
    public AtkStateData[] atkData;
    public DashStateData dashStateData;
    public CounterStateData counterStateData;
    public NormalMoveData normalMoveData;
    public SuperMoveData superMoveData;
    public UltimateMoveData ultimateMoveData;

    public SoundData[] soundData;
}
