/*
 * Pre-fight versus screen. Setup skins both portraits from the fighter config using the player and
 * NPC indices. WalkedIn then starts the prepare music and a timed slide-in, and after that hands
 * off to battle loading.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;
using DG.Tweening;

public class PrepareFightView : View {
	public SkeletonGraphic p1Image;
	public SkeletonGraphic p2Image;

	public override void Setup (ViewParams viewParams) {
		base.Setup (viewParams);

		//Player Setup
		ConfigFighterRecord player1 = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.player];
		p1Image.Skeleton.SetSkin(player1.skin_name);
		// Reapply the setup pose so the slot attachments match the newly set skin.
		p1Image.Skeleton.SetSlotsToSetupPose();

		//NPC Setup
		ConfigFighterRecord player2 = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.npc];
		p2Image.Skeleton.SetSkin(player2.skin_name);
		p2Image.Skeleton.SetSlotsToSetupPose();
	}

	public override void WalkedIn () {
		base.WalkedIn ();
		SingletonMono<AudioManager>.I.PlayMusic (MusicIndex.PREPARE);
		StartCoroutine(PlayAnimation());
	}
	
	/// <summary>
	/// Slides player 1 to x=250, then the NPC to x=-250 half a second later. Battle loading begins
	/// 3 seconds after the second tween starts.
	/// </summary>
	IEnumerator PlayAnimation () {

		p1Image.GetComponent<RectTransform>().DOAnchorPosX(250, 1).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(0.5f);

		p2Image.GetComponent<RectTransform>().DOAnchorPosX(-250, 1).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(3f);
		
		FightAction();
	}

	public override bool PreWalkIn () {
		SingletonMono<UI2DManager>.I.ShowUI (UI2DManager.UI2D.ARCADE);
		return base.PreWalkIn ();
	}
	
	public override void WalkedOut () {
		SingletonMono<AudioManager>.I.StopMusic ();
	}

	//FightAction
	void FightAction () {
		SingletonMono<GlobalGUI>.I.loadBattle.EnterBattle(delegate {
			ViewManager.SwitchView(ViewIndex.EmptyView);
		});;
	}
}
