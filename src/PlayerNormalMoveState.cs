/*
 * Basic ki shot. Entering pays the ki cost and starts a timer. The particle effect and then the
 * projectile each spawn once when the timer passes their timeCreate, and the state goes idle after
 * endTime. The hand alternates between uses.
 */
using UnityEngine;

public class PlayerNormalMoveState : BasicState
{
    private PlayerControl _parent;
    private bool isLeftHand;
    private float _runStateTime;
    private NormalMoveData stateData;
    private bool isSpawnParticle;
    private bool isSpawnProjectile;

    public PlayerNormalMoveState(PlayerControl fighter)
    {
        _stateID = StateID.NormalMoveStateID;
        _parent = fighter;
    }

    /// <summary>
    /// Caches this power's move data and registers the projectile and particle prefabs with the
    /// effect spawner that later spawns them.
    /// </summary>
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.normalMoveData;

        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 12);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 114);
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;

        if (_runStateTime > stateData.particleFx.timeCreate)
        {
            // The flag limits the spawn to one per use; EnterState clears it.
            if (!isSpawnParticle)
            {
                SpawnParticleFX();

                isSpawnParticle = true;
            }
        }

        if (_runStateTime > stateData.projectile.timeCreate)
        {
            if (!isSpawnProjectile)
            {
                SpawnProjectile();

                isSpawnProjectile = true;
            }
        }
    }

    private void SpawnParticleFX()
    {
        Transform newParticle = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);

        newParticle.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);

        newParticle.right = _parent.GetOpDirection();
    }

    private void SpawnProjectile()
    {
        Transform newProjectile = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);

        newProjectile.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);

        newProjectile.right = _parent.GetOpDirection();

        // The projectile's right axis points at the opponent, and it is started with this fighter
        // passed in.
        newProjectile.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    public override void EnterState()
    {
        // Assumes CanEnterState has passed; KI is not checked again here.
        _parent.KI -= stateData.kiCost;
        _runStateTime = 0f;
        isSpawnParticle = isSpawnProjectile = false;

        _parent.ForceFacingEnemy();

        _parent.audioHandle.PlaySound(SoundIndex.SKILL_2);

        // isLeftHand starts false, so the first use plays NORMALSKILL_2_FD and the next plays
        // Normal_Skill_4. It alternates from there because ExitState flips the flag.
        if (isLeftHand)
            _parent.animator.Play("Normal_Skill_4");
        else
            _parent.animator.Play(Constant.NORMALSKILL_2_FD);
    }

    public override void ExitState()
    {
        isLeftHand = !isLeftHand;
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
            return true;

        return false;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
            return;
        }
    }
}
