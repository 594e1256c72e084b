using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Switches between the screens (View) held under it, one ViewManager per scene. Every view starts
/// inactive; a switch walks the view on screen out and deactivates it, then activates the target
/// and walks it in. The static methods act on the scene's ViewManager.
/// </summary>
public class ViewManager : SingletonMono<ViewManager>
{
    /// <summary>
    /// The view on screen; null until the first switch.
    /// </summary>
    public View currentView;

    /// <summary>
    /// The view that was on screen before currentView; SwitchBack returns to it.
    /// </summary>
    public View previousView { get; private set; }

    /// <summary>
    /// True while a switch runs; a switch asked for meanwhile waits for it to end.
    /// </summary>
    private bool isSwitching = false;

    #region Static
    public static void SwitchView(ViewIndex viewIndex, Action callback = null)
    {
        I.DoSwitchView(viewIndex, null, callback);
    }

    /// <summary>
    /// Same as SwitchView, with viewParams handed to the target's Setup.
    /// </summary>
    public static void BackEmptyWithView(ViewIndex viewIndex, ViewParams viewParams = null, Action callback = null)
    {
        I.DoSwitchView(viewIndex, viewParams, callback);
    }

    /// <summary>
    /// Switches back to the view that was on screen before the current one.
    /// </summary>
    public static void SwitchBack(Action callback = null)
    {
        ViewManager manager = I;
        if (manager.previousView == null)
        {
            Debug.LogError("[ViewManager] No view to switch back to");
            return;
        }
        manager.StartCoroutine(manager.ExecuteSwitch(manager.previousView, null, callback));
    }

    /// <summary>
    /// Calls Refresh on the view on screen. Does nothing in a scene without a ViewManager.
    /// </summary>
    public static void RefreshView()
    {
        // FindObjectOfType instead of I: the store answers in the boot scene, which has no
        // ViewManager, and I would make an empty one there.
        ViewManager manager = FindObjectOfType<ViewManager>();
        if (manager != null && manager.currentView != null && manager.currentView.gameObject.activeSelf)
            manager.currentView.Refresh();
    }
    #endregion

    #region Private
    private void DoSwitchView(ViewIndex viewIndex, ViewParams viewParams, Action callback)
    {
        View target = FindView(viewIndex);
        if (target == null)
            Debug.LogError("[ViewManager] View not found " + viewIndex.ToString());

        // Started at once: without a switch running, the walk out runs up to its first wait now.
        StartCoroutine(ExecuteSwitch(target, viewParams, callback));
    }

    /// <summary>
    /// The view under this manager whose viewID matches, inactive ones included; null if none.
    /// </summary>
    private View FindView(ViewIndex viewIndex)
    {
        View[] views = GetComponentsInChildren<View>(true);
        for (int i = 0; i < views.Length; i++)
        {
            if (views[i].viewID == viewIndex)
                return views[i];
        }
        return null;
    }

    private IEnumerator ExecuteSwitch(View target, ViewParams viewParams, Action callback)
    {
        while (isSwitching)
            yield return null;
        isSwitching = true;

        // Cleared however the switch ends, so a view that throws does not block later switches.
        try
        {
            View from = currentView;
            if (from != null && from.gameObject.activeSelf)
            {
                // The gate is polled each frame until it lets the view go.
                while (!from.PreWalkOut())
                    yield return null;

                float walkOutTime = from.WalkOut();
                // Realtime, so that screens switched while the game is paused (time scale 0) still move.
                if (walkOutTime > 0f)
                    yield return new WaitForSecondsRealtime(walkOutTime);
                from.WalkedOut();
                from.gameObject.SetActive(false);
            }

            if (target != null)
            {
                previousView = from;
                currentView = target;
                target.gameObject.SetActive(true);
                target.Setup(viewParams);

                while (!target.PreWalkIn())
                    yield return null;

                float walkInTime = target.WalkIn();
                if (walkInTime > 0f)
                    yield return new WaitForSecondsRealtime(walkInTime);
                target.WalkedIn();
            }
        }
        finally
        {
            isSwitching = false;
        }

        if (callback != null)
            callback();
    }
    #endregion
}
