using UnityEngine;

/// <summary>
/// Runs a battle in the Battle scene.
/// </summary>
public class InGameManager : SingletonMono<InGameManager>
{
    /// <summary>
    /// Revives a player may take in one battle.
    /// </summary>
    public static int sMaxReborn = 1;

    public bool isMute;

    public int RebornCounter;

    public void BattleEnd(bool isPlayerWin)
    {
    }

    public void OnPause()
    {
    }

    public void OnResume()
    {
    }

    public void Reborn()
    {
    }

    public void ChangeScene()
    {
    }
}
