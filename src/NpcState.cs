/*
 * Declares the lifecycle hooks a state exposes: load, enter, a per-frame update, next-state check,
 * reload and exit. Every hook is empty by default, and CanEnterState returns true; subclasses set
 * _stateID.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public abstract class NpcState
{
    protected StateID _stateID;

    public virtual void LoadData() { }
    public StateID ID { get => _stateID; }
    public virtual void CheckNextState() { }
    public virtual void ExitState() {}
    public virtual void EnterState() { }
    public virtual void ReloadState(ReloadStateParam reloadData=null) { }
    public virtual void ExcuseState() { }
    public virtual bool CanEnterState() { return true;}

}
