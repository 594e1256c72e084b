using System;
using UnityEngine;

/// <summary>
/// Switches between the screens (View).
/// </summary>
public class ViewManager : SingletonMono<ViewManager>
{
    public static void SwitchView(ViewIndex viewIndex, Action callback = null)
    {
    }

    public static void BackEmptyWithView(ViewIndex viewIndex, ViewParams viewParams = null, Action callback = null)
    {
    }

    public static void RefreshView()
    {
    }
}
