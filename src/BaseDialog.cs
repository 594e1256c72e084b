using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for all dialogs that DialogManager spawns from its pool. Every hook is a no-op by default.
/// </summary>
public class BaseDialog : CachedMonoBehaviour
{
    [HideInInspector]
    public DialogIndex dialogID;
    public List<Texture2D> texturesUnloadWhenDestroy = new List<Texture2D>();

    public virtual void Setup(DialogParams dialogParams)
    {
    }

    public virtual void WalkIn()
    {
    }

    public virtual void WalkOut()
    {
    }
}
