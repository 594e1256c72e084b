using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ultimate beam: costs ki and plays the charge clip. It tracks pooled prepare and aura effects,
/// and returns to idle after endTime unless the beams are clashing.
/// </summary>
public class PlayerUltimateMoveState : BasicState
{
    private PlayerControl _parent;
    private float _runStateTime;
    private UltimateMoveData stateData;

    private List<Transform> prepareFxSpawn = new List<Transform>();

    private List<Transform> auraFxSpawn = new List<Transform>();

    private bool isSpawnProjectile;

    private int spawnPrepareFxIndex;

    private int spawnAuraFxIndex;

    private Vector3 atkDirection;

    private bool hitUltimateMove;

    private BaseSkill superSkill;

    public PlayerUltimateMoveState(PlayerControl fighter)
    {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveData;

        AddPrefabs();
    }

    // Kích hoạt skill.
    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
       
        _parent.KI -= stateData.kiCost;

        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);

        _parent.animator.Play("Skill_Ultimate_4");

        atkDirection = _parent.GetOpDirection();
        // Starting at -1 gives a 1 s lead before the charge window ends and before endTime is
        // reached.
        _runStateTime = -1f;
      
        // Indices and flags reset on every use, so each cast starts its effects from the first
        // entry.
        spawnAuraFxIndex = 0;
        spawnPrepareFxIndex = 0;

        isSpawnProjectile = false;
        hitUltimateMove = false;
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        if(reloadData != null)
        {
            // The caller must pass a SuperSkillReloadParam. Any other type makes this cast null.
            SuperSkillReloadParam _tempReload =   reloadData as SuperSkillReloadParam;

            if(_tempReload.isLosehitFight)
            {
               // Ẩn nút hành động
               SingletonMono<InGameGUI>.I.pushBtn.SetActive(false);

               // Losing the beam clash applies a push hit with a zero origin.
               _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.PUSH_HIT), Vector3.zero);
            }

            
        }

       
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
        if (!isSpawnProjectile && _runStateTime > stateData.chargeEnergyTime)
        {
            isSpawnProjectile = true;
            SpawnProjectile();
        }

        if (_runStateTime < stateData.chargeEnergyTime)
        {
            // The flag also acts as a once-only guard. The opponent is alerted a single time
            // during the charge window, and after that this character can be dash-attacked until
            // the window ends.
            if (_parent.canBeDashAtk == false)
            {
                _parent._oppenent.AlertUltimateMove();

                _parent.canBeDashAtk = true;
            }

           
        }
        else
        {
            _parent.canBeDashAtk = false;
        }
    }

   

    // Kiểm tra được chuyển state ko
    public override void CheckNextState()
    {
        // Đang đánh KamHame va cham nhau
        if (hitUltimateMove)
            return;

        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
            return;
        }
    }

    // Thoát State
    public override void ExitState()
    {
        // Closes the dash-attack window that the charge opened.
        _parent.canBeDashAtk = false;

        // Remove Aura Fxs
        if (auraFxSpawn.Count > 0)
        {
            // Despawn before Clear so the pool gets the effects back. Clearing first would lose
            // the references.
            _parent.effectSpam.DespawnPrefabs(auraFxSpawn);
            auraFxSpawn.Clear();
        }

        // Remove Prepare Fxs.
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
        
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
            return true;

        return false;
    }

    // Thêm Fxs vào hệ thống.
    private void AddPrefabs()
    {

        // Every prepare and aura prefab is registered with the pool once at load, before any
        // spawn.

        // Add Fxs
        for (int i = 0; i < stateData.prepareFx.Length; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 5, 2);
        }

        // Add Fxs
        for (int i = 0; i < stateData.auraFx.Length; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.auraFx[i].prefab, 5, 2);
        }
    }


    // Spawn Hiệu Ứng Chuẩn Bị
    private void SpawnPrepareEffect(int _index)
    {
        Transform _tempPrepare;
        do
        {
            // Tạo ra.
            _tempPrepare = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);

            _tempPrepare.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);

            // Mặc định phía trước goku
            _tempPrepare.right = atkDirection;
        }
        while (false);

        // Auto-destroying effects go back to the pool by themselves, so only the others are tracked.
        if (!stateData.prepareFx[_index].isAutoDestroy)
            prepareFxSpawn.Add(_tempPrepare);
    }

    // Spawn Hiệu Ứng Dồn Lực
    private void SpawnAuraEffect(int _index)
    {
        Transform _tempAura;

        do
        { 
            // Tạo ra.
            _tempAura = _parent.effectSpam.SpawnPrefab(stateData.auraFx[_index].prefab);

            _tempAura.position = _parent.CalculatorSpawnPosition(stateData.auraFx[_index].offset);

            // Mặc định phía trước goku
            _tempAura.right = atkDirection;
        }
        while (false);

        if (!stateData.auraFx[_index].isAutoDestroy)
            auraFxSpawn.Add(_tempAura);
    }


    // Spawn Skill
    private void SpawnProjectile()
    {
        // Tạo âm thanh
        _parent.audioHandle.PlaySound(SoundIndex.KAMEHAMEHA_CHARGE);

        // Tạo skill chính thức.
        Transform _tempProjectile = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        _tempProjectile.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        _tempProjectile.right = atkDirection;

        superSkill = _tempProjectile.GetComponent<BaseSkill>();

        superSkill.StartSkill(_parent);

        // Projectiles that do not destroy themselves are tracked with the aura effects, so
        // ExitState despawns them.
        if (!stateData.projectile.isAutoDestroy)
        {
            auraFxSpawn.Add(_tempProjectile);
        }

        // Prepare effects end once the beam is launched.
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }
}
