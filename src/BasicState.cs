/*
 * Abstract fighter state with an ID and empty virtual lifecycle hooks, a NullState placeholder,
 * and parameter objects that carry flags into ReloadState.
 */
using UnityEngine;

public abstract class BasicState  {
	
	protected StateID _stateID;
	
	protected BasicState()
	{}
	
	public StateID ID{
		get {
			return _stateID;
		}
	}

	public virtual void LoadData() {}
	public virtual void CheckNextState() {}
	public virtual void EnterState() {}
	public virtual void ExcuseState() {}
	/// <summary>
	/// The parameter defaults to null, so a caller may reload without any flags.
	/// </summary>
	public virtual void ReloadState(ReloadStateParam reloadData = null) {}
	public virtual void ExitState(){}
	/// <summary>
	/// Returns true unless a subclass overrides it.
	/// </summary>
	public virtual bool CanEnterState(){
		return true;
	}
	
}

public class NullState : BasicState 
{
	public NullState()
	{
		_stateID = StateID.NullStateID;
	}
}

public class ReloadStateParam {
	
}

public class AtkReloadParam : ReloadStateParam {
	public bool isHitOP;
	public bool isHitBlock;
	
	public AtkReloadParam(bool isHitOP_, bool isHitBlock_)
	{
		isHitOP 	 = isHitOP_;
		isHitBlock = isHitBlock_;
	}
}

public class SuperSkillReloadParam : ReloadStateParam {
	public bool isEndSkill;
	public bool isHitSuperSkill;
	public bool isLosehitFight;

	/// <summary>
	/// Every flag defaults to false, so new SuperSkillReloadParam() reports none of them set.
	/// </summary>
	public SuperSkillReloadParam(bool isEndSkill_ = false, bool isHitSuperSkill_ = false, bool isLosehitFight_ = false)
	{
		isEndSkill 		 = isEndSkill_;
		isHitSuperSkill  = isHitSuperSkill_;
		isLosehitFight   = isLosehitFight_;
	}
}

public class GrabReloadParam : ReloadStateParam {
	public bool isGrab;
	public bool isGrabAtk;
}
