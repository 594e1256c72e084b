/*
 * Base for a fighter. It holds references to its animation, sound, effect and movement components.
 * It also holds one CharacterInfo per power level, with PowerLevel as the index, and the obscured
 * HP and Ki values, which push each change to the hub display. Most hooks are empty virtual
 * methods. Attack data is read through currentPowerData: SetHitDataIndex records which entry a
 * following state should use, and GetHitData looks an entry up in the current level's list.
 */
using UnityEngine;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;

public class BaseCharacter : MonoBehaviour
{
	[HideInInspector]
	public BaseCharacter _oppenent;
	public LayerMask opMask;
	
	[HideInInspector]
	public SpineAnimator animator;
	[HideInInspector]
	public FighterEffectSpam effectSpam;
	[HideInInspector]
	public GhostEffect ghostEffect;
	[HideInInspector]
	public AudioHandle audioHandle;
	[HideInInspector]
	public FighterMoveController2D moveHandler;
	
	/// <summary>
	/// PowerLevel indexes this array; at index 0 showPowerAura is false.
	/// </summary>
	protected CharacterInfo[] PowerDataList;
	protected int PowerLevel;

	protected Transform BodyTransform;
	protected Transform SpawnTransform;
	[HideInInspector]
	public Transform _trans;
	[HideInInspector]
	public bool isFacingRight;
	[HideInInspector]
	public bool canBeDashAtk;
	[HideInInspector]
	public bool canBeAtkCombo = true;
	[HideInInspector]
	public bool canCounterAtk;
	protected bool DeadFlag;
	
	public BasicState currentState;
	protected bool TrainingMode;
	protected bool IsLocked;
	[HideInInspector]
	public Hub hub;
	
	//Core data used in fighting
	protected ObscuredInt MaxHp;
	private ObscuredInt _hp;
	private ObscuredFloat _ki = 0f;
	protected ObscuredFloat MaxKi;
	protected ObscuredInt Defense;
	protected HitDataIndexName currentHitDataIndex;
	
	public CharacterInfo previousPowerData
	{
		get {
			// Reads the entry one below PowerLevel, so PowerLevel must be at least 1.
			return PowerDataList[PowerLevel - 1];
		}
	}
	
	public bool showPowerAura {
		get {
			return PowerLevel > 0;
		}
	}
	
	public bool isMaxPowerLevel
	{
		get {
			// With three entries, only PowerLevel 2 counts as the maximum.
			return PowerLevel == PowerDataList.Length - 1;
		}
	}
	
	public bool isDead
	{
		get {
			return DeadFlag;
		}
	}

	public StateID stateID {
		get {
			return currentState.ID;
		}
	}
	
	/**
	**Get current info
	**/
	public CharacterInfo currentPowerData
	{
		get{
			return PowerDataList[PowerLevel];
		}
	}
	
	public virtual void StartFight()
	{
	}
	
	public virtual void PlayAnimation(string animName)
	{
		animator.Play(animName);
	}

	public virtual void PlaySound(SoundIndex sound)
	{
		audioHandle.PlaySound(sound);
	}
	
	public virtual void OnGetHit(HitData hit, Vector3 position)
	{
		
	}
	
	public ObscuredFloat KI 
	{
		set {
			_ki = value;
			// Every assignment also updates the hub's Ki display, so assigning _ki directly would
			// leave the display stale.
			hub.SetKi(_ki);
		}

		get {
			return _ki;
		}
	}
	
	public ObscuredInt HP {
		set {
			_hp = value;
			
			// At zero or below, OnDead empties the HUD bar instead of showing a ratio, once: a hit on a
			// fighter already down does not end the fight again.
			if (_hp <= 0)
			{
				if (!DeadFlag)
					OnDead();
			}
			else 
			{
				hub.SetHp((float)_hp / (float)MaxHp);
			}
		}
		
		get {
			return _hp;
		}
	}
	
	public virtual void Reborn()
	{
		// Integer halving: MaxHp 100 gives 50 and a hub ratio of 0.5. HP is set while DeadFlag is
		// still true, so a MaxHp of 1 yields 0 without calling OnDead again.
		HP = MaxHp / 2;
		DeadFlag = false;
	}
	
	public virtual void OnDead ()
	{
		DeadFlag = true;
		hub.SetHp(0);
	}
	
	public virtual void OnWin()
	{
		
	}
	
	public virtual void AlertUltimateMove()
	{
		
	}
	
	public virtual void OnResume()
	{
	}
	
	//This function to call HitData at next state
	public void SetHitDataIndex(HitDataIndexName index)
	{
		currentHitDataIndex = index;
	}
	
	public virtual void AlertAI(StateID stateID)
	{
		
	}
	
	public bool isTraining
	{
		get {
			return TrainingMode;
		}
	}	
	
	public virtual void InitFighter(CharacterInfo[] _lvPowerInfo)
	{
		
	}
	
	public virtual void hitOpponent(Vector3 position)
	{
		
	}
	
	public HitData GetHitData(HitDataIndexName index)
	{
		// Linear search over the current level's list. The first entry whose index matches is
		// returned, and null comes back when none matches.
		for (int i = 0; i < currentPowerData.hitDataList.Length; i++)
		{
			if (currentPowerData.hitDataList[i].index == index)
			{
				return currentPowerData.hitDataList[i];
			}
		}

		return null;
	}

	
	public virtual void OnPause()
	{
	}
	
}
