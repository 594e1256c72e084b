/*
 * Runs one step of an NPC's attack combo. On entry it resets the hit flags, takes its speed from
 * the step's data and its direction from the parent. Each frame it lunges along that direction
 * until moveTime, with the speed wearing down. ReloadState records whether the attack hit the
 * opponent or was blocked. After endTime it switches to idle and passes the step and its result to
 * the AI. LoadData must run before EnterState, because EnterState reads stateData.
 */
using UnityEngine;

public class NPCAtkComboState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;

    private AtkStateData stateData;

    private float _atkSpeed;
    private bool _isHitOP;
    private bool _isHitBlock;

    private Vector2 _atkDirection;

    private bool isAiThinking = false;


    /// <summary>
    /// Picks this state's entry in atkData and is passed back to the AI when the step ends.
    /// </summary>
    private int _comboIndex;

    public NPCAtkComboState(NpcControl fighter, int comboIndex)
    {
        _stateID = StateID.AtkComboStateID;
        _parent = fighter;
        _comboIndex = comboIndex;
    }

    public override void LoadData()
    {
        // An index past the end of atkData throws here.
        stateData = _parent.currentPowerData.atkData[_comboIndex];
    }
    public override void EnterState()
    {
        isAiThinking = false;
        _runStateTime = 0f;
        _atkSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _isHitBlock = false;

        // Only the first step plays an animation on entry.
        if (_comboIndex == 0)
        {
            _parent.animator.Play("Atk_Combo_8"); 
        }


    }
    /// <summary>
    /// Expects an AtkReloadParam. Any other type, or null, leaves atkParam null and the next line
    /// throws.
    /// </summary>
    public override void ReloadState(ReloadStateParam reloadData)
    {
        AtkReloadParam atkParam = reloadData as AtkReloadParam;
        _isHitOP = atkParam.isHitOP;
        _isHitBlock = atkParam.isHitBlock;
    }
    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
        // Once either flag is set, the lunge stops for the rest of the state.
        if(!_isHitOP && !_isHitBlock)
        {
            if (_runStateTime < stateData.moveTime)
            {
                // Example: direction (1,0), speed 10 and deltaTime 0.02 give a step of (0.2,0).
                Vector2 velocity = _atkDirection * _atkSpeed * Time.deltaTime;
                _parent.moveHandler.moveATK(velocity);

                // Speed decays by friction each frame while it is above zero.
                if (_atkSpeed > 0f)
                    _atkSpeed -= stateData.friction * Time.deltaTime;
            }
        }
    }
    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            // The switch to idle comes first; the AI then reads the step and hit flags, which are
            // still held in fields.
            _parent.ChangeState(_parent.idleState);
            _parent.aiControl.AtkComboThinking(_comboIndex, _isHitOP, _isHitBlock);
        }
    }
    public override void ExitState()
    {
        // KI is recovered only for a hit on the opponent, not for a blocked one.
        if (_isHitOP && _parent.KI < _parent.currentPowerData.maxKI)
        {
            _parent.RecoveryKI();
        }
        _parent.ghostEffect.StopGhostFx();
    }
}
