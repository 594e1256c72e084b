using UnityEngine;

/// <summary>
/// The daily mission panel of the menu.
/// </summary>
public class DailyTaskPanel : MonoBehaviour
{
    /// <summary>
    /// True when a mission reward is waiting to be claimed.
    /// </summary>
    public bool CheckDailyTask()
    {
        return false;
    }

    public void Open()
    {
    }

    public void Close()
    {
    }
}
