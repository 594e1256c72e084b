using UnityEngine;

/// <summary>
/// The battle HUD.
/// </summary>
public class InGameGUI : SingletonMono<InGameGUI>
{
    public Hub p1Hub;
    public Hub p2Hub;
    public GameObject pushBtn;

    [HideInInspector]
    public bool startShowDeadOne;

    public void ActShowNewEnemy()
    {
    }

    public void ActEndFight(bool isPlayerWin)
    {
    }

    public void HideAll()
    {
    }
}
