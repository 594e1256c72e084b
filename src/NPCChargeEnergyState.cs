/*
 * Charges KI at 20 per second, clamped to the current maxKI, and asks the AI every frame whether
 * to continue, passing it isMaxKi. EnterState clears isActiveCharge, so the camera shake, charge
 * animation and aura start at most once per entry. Exit hides the aura.
 */
using UnityEngine;


public class NPCChargeEnergyState : BasicState
{
    private NpcControl _parent;
    private bool isActiveCharge;
    private float waitTime;
    private bool isMaxKi;

    public NPCChargeEnergyState(NpcControl fighter)
    {
        _stateID = StateID.ChargeEnergyStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        isMaxKi = false;
        isActiveCharge = false;
        // At full KI and max power level, this plays an idle animation instead; ExcuseState still
        // recomputes isMaxKi every frame.
        if (_parent.KI >= _parent.currentPowerData.maxKI)
        {
            if (_parent.isMaxPowerLevel == true)
            {
                isMaxKi = true;
                _parent.animator.Play("idle_5_6");
            }
        }
    }
    public override void ExcuseState()
    {
        // Example: KI 50 with deltaTime 0.1 gives 52, never more than maxKI.
        _parent.KI = Mathf.Clamp(_parent.KI + 20f * Time.deltaTime, 0f, _parent.currentPowerData.maxKI);
        isMaxKi = _parent.IsMaxKi();
        if ( !isMaxKi && !isActiveCharge && waitTime < 903f)
        {
            isActiveCharge = true;
            SingletonMono<CameraFxHandle>.I.ShakeNormal();
            _parent.animator.Play("buff_power_2_2_8");

            _parent.effectSpam.ShowAuraTranform(false,Color.white);
            _parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);

            waitTime -= Time.deltaTime;
        }
    }
    public override void CheckNextState()
    {
        // Called every frame, so the AI sees the latest isMaxKi.
        _parent.aiControl.ChargeEnergyStateThinking(isMaxKi);
    }
    public override void ExitState()
    {
        _parent.effectSpam.ShowAuraTranform(false, Color.white);
        _parent.effectSpam.ShowAura(false, true, Color.white);
    }
}
