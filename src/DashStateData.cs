/// <summary>
/// The dash attack: it costs kiCost, teleports next to the opponent after waitTime and ends at
/// endTime.
/// </summary>
[System.Serializable]
public class DashStateData
{
    public float kiCost;
    public float waitTime;
    public float endTime;
}
