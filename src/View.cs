using UnityEngine;
/// <summary>
/// Base for all screens. Every hook is a no-op by default, and both gates return true.
/// </summary>
public class View : MonoBehaviour
{
    public ViewIndex viewID;
    public Texture2D[] texturesUnloadWhenDestroy;
    public virtual void Setup(ViewParams viewParams)
    {
    }

    public virtual void Refresh()
    {
    }

    public void SwitchingView()
    {
    }

    public virtual bool PreWalkIn()
    {	//default = pass gate
        return true;
    }

    public virtual bool PreWalkOut()
    {
        return true;
    }

    public virtual void WalkedIn()
    {
    }
    public virtual void WalkedOut()
    {
    }
    public virtual float WalkIn()
    {	//no walk in animation, return null transition
        return 0f;
    }
    public virtual float WalkOut()
    {	//no walk out animation, return null transition
        return 0f;
    }

    public void ClearViewState()
    {
    }
}
