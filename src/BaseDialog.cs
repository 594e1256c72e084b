using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for all dialogs that DialogManager spawns from its pool. Every hook is a no-op by default.
/// </summary>
public class BaseDialog : CachedMonoBehaviour
{
    [HideInInspector]
    public DialogIndex dialogID;
    /// <summary>
    /// DialogManager unloads these when the dialog is hidden.
    /// </summary>
    public List<Texture2D> texturesUnloadWhenDestroy = new List<Texture2D>();

    /// <summary>
    /// Called by DialogManager.Show on each show, after dialogID is set. Pooled dialogs are reused,
    /// so a dialog sets all of its labels here.
    /// </summary>
    public virtual void Setup(DialogParams dialogParams)
    {
    }

    /// <summary>
    /// Called when the dialog becomes the top one: on show, and when the dialog above it hides.
    /// </summary>
    public virtual void WalkIn()
    {
    }

    /// <summary>
    /// Called when the dialog hides, before it is despawned.
    /// </summary>
    public virtual void WalkOut()
    {
    }
}
