using System.Collections;
using UnityEngine;

/// <summary>
/// The battle HUD: the two fighters' hubs, the push button of a beam clash, the pause button
/// (wired to OnPause) and the two skill buttons (OnSuperMove, OnUltimateMove). It shows the result
/// when a fight ends.
/// </summary>
public class InGameGUI : SingletonMono<InGameGUI>
{
    /// <summary>
    /// Seconds between the end of a fight and the result or the next fight.
    /// </summary>
    const float endFightDelay = 2f;

    public Hub p1Hub;
    public Hub p2Hub;
    public GameObject pushBtn;

    /// <summary>
    /// Set by a dead state once its fighter lies on the ground; the camera then shows that fighter.
    /// </summary>
    [HideInInspector]
    public bool startShowDeadOne;

    private bool isFightOver;

    void Update()
    {
        if (startShowDeadOne)
        {
            startShowDeadOne = false;
            if (SingletonMono<InGameManager>.I.player.isDead)
                SingletonMono<CameraFxHandle>.I.ShowP1();
            else
                SingletonMono<CameraFxHandle>.I.ShowP2();
        }
    }

    /// <summary>
    /// The pause button: PauseView stops the fight. Refused once the fight is over.
    /// </summary>
    public void OnPause()
    {
        if (isFightOver)
            return;
        ViewManager.SwitchView(ViewIndex.PauseView);
    }

    /// <summary>
    /// The super move button: the player's dash attack, from its idle or move state.
    /// </summary>
    public void OnSuperMove()
    {
        UseSkill(SingletonMono<InGameManager>.I.player.superMoveState);
    }

    /// <summary>
    /// The ultimate button: the player's beam, from its idle or move state, when it has the KI.
    /// </summary>
    public void OnUltimateMove()
    {
        UseSkill(SingletonMono<InGameManager>.I.player.ultimateMoveState);
    }

    void UseSkill(BasicState skill)
    {
        PlayerControl player = SingletonMono<InGameManager>.I.player;
        if ((player.stateID == StateID.IdleStateID || player.stateID == StateID.MoveStateID) && skill.CanEnterState())
            player.ChangeState(skill);
    }

    /// <summary>
    /// Survival, with enemies left: GameManager picks the next one, the player's HP goes with the
    /// player, and the next fight starts from the main scene's PrepareFightView.
    /// </summary>
    public void ActShowNewEnemy()
    {
        isFightOver = true;
        GameManager gm = SingletonMono<GameManager>.I;
        gm.currentHP = SingletonMono<InGameManager>.I.CarriedHp();
        gm.NextEnemy();
        StartCoroutine(AfterEndFight(() => SingletonMono<InGameManager>.I.ChangeScene()));
    }

    /// <summary>
    /// After a short pause, RewardView (which hides the HUD).
    /// </summary>
    public void ActEndFight(bool isPlayerWin)
    {
        isFightOver = true;
        StartCoroutine(AfterEndFight(() => ViewManager.SwitchView(ViewIndex.RewardView)));
    }

    IEnumerator AfterEndFight(System.Action action)
    {
        yield return new WaitForSeconds(endFightDelay);
        action();
    }

    public void HideAll()
    {
        p1Hub.gameObject.SetActive(false);
        p2Hub.gameObject.SetActive(false);
        pushBtn.SetActive(false);
    }

    /// <summary>
    /// The hubs again, when the player is revived and the fight goes on.
    /// </summary>
    public void ShowAll()
    {
        isFightOver = false;
        p1Hub.gameObject.SetActive(true);
        p2Hub.gameObject.SetActive(true);
    }
}
