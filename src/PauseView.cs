/*
 * Pause menu: entering it freezes game time and notifies the in-game manager. Resume and exit both
 * restore a time scale of 1, and exit also clears the match and returns to the main menu.
 */
using UnityEngine;

public class PauseView : View {
	public override bool PreWalkIn () {
		//Pause Game
		SingletonMono<InGameManager>.I.OnPause();
		
		//Valocity
		Time.timeScale = 0;
		return base.PreWalkIn ();
	}
	
	public void OnHelp () {
		ViewManager.SwitchView(ViewIndex.HelpView);
	}
	
	public void OnExit () {
		// Undo the freeze set in PreWalkIn before leaving the match.
		Time.timeScale = 1;
		
		SingletonMono<GameManager>.I.ClearToMenu();
		
		ViewManager.BackEmptyWithView(ViewIndex.MainMenuView, null, delegate {
			SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
		});
	}
	
	public void OnResume () {
		Time.timeScale = 1;
		//Resume Game
		SingletonMono<InGameManager>.I.OnResume();
		ViewManager.BackEmptyWithView(ViewIndex.EmptyView);
	}
}
