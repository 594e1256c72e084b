/*
 * Keeps a stack of dialogs spawned from the DialogManager pool, looking up each prefab name by
 * DialogIndex. Show spawns a dialog, sets it up, pushes it and makes it active; Hide accepts only
 * the active dialog, pops and despawns it, unloads its textures and reactivates the dialog
 * beneath. The static methods forward to the singleton instance, and the lookup table is built
 * lazily, either on the first Show or at the end of the first frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class DialogManager : SingletonMono<DialogManager> {
	private Dictionary<DialogIndex, string> viewsDictionary;
	/// <summary>
	/// Open dialogs in the order they were shown; the last entry is the one on top.
	/// </summary>
	private List<BaseDialog> viewToLoads;
	private BaseDialog activeDialog;
	private SpawnPool poolDialog;

	void Initialize(){
		poolDialog = PoolManager.Pools["DialogManager"];
		viewsDictionary = new Dictionary<DialogIndex, string>();
		viewsDictionary[DialogIndex.MessageDialog] = "MessageDialog";
		viewsDictionary[DialogIndex.ExitGameDialog] = "ExitGameDialog";
		viewsDictionary[DialogIndex.DailyLoginDialog] = "DailyLoginDialog";
		viewsDictionary[DialogIndex.BuyZeniDialog] = "BuyZeniDialog";
		viewsDictionary[DialogIndex.MessageWithOptionDialog] = "MessageWithOptionDialog";
		viewsDictionary[DialogIndex.BuyDiamondDialog] = "BuyDiamondDialog";
		viewsDictionary[DialogIndex.BuyStarterPackDialog] = "BuyStarterPackDialog";
		viewsDictionary[DialogIndex.BuyComboPack1Dialog] = "BuyComboPack1Dialog";
		viewsDictionary[DialogIndex.BuyComboPack2Dialog] = "BuyComboPack2Dialog";
		viewsDictionary[DialogIndex.YesNoDialog] = "YesNoDialog";
		viewsDictionary[DialogIndex.BoosterDialog] = "BoosterDialog";
		viewsDictionary[DialogIndex.AchievementDialog] = "AchievementDialog";


		viewToLoads = new List<BaseDialog>();
		activeDialog = null;
	}

	IEnumerator Start(){
		// Initialize is deferred to the end of the first frame, unless a Show before then has
		// already run it.
		yield return new WaitForEndOfFrame();
		if (viewsDictionary == null)
			Initialize();
	}

	public static void Show(DialogIndex dialogID) {
		Show (dialogID, null);
	}

	public static void Show(DialogIndex dialogID, DialogParams @params) {
		I.doShow (dialogID, @params);
	}

	void doShow(DialogIndex dialogID, DialogParams @params) {
		if (viewsDictionary == null)
			Initialize();
		// A DialogIndex with no entry in viewsDictionary makes this lookup throw
		// KeyNotFoundException.
		Transform trans = poolDialog.Spawn(viewsDictionary[dialogID]);
		BaseDialog dialog = trans.GetComponent<BaseDialog>();
		if (dialog == null)
		{
			Debug.LogError("View prefab not found " + dialogID.ToString());
			return;
		}
		dialog.transform_.SetParent(gameObject.transform);
		dialog.transform_.localScale = Vector3.one;
		dialog.transform_.localPosition = Vector3.zero;
		dialog.dialogID = dialogID;
		dialog.Setup( @params);
		viewToLoads.Add(dialog);

		// activeDialog must be set before the coroutine starts, because StartCoroutine runs
		// ExecuteWalkIn up to its first yield at once, and that coroutine reads activeDialog.
		activeDialog = dialog;
		StartCoroutine("ExecuteWalkIn");
	}

	public static void Hide() {
		HideAndRun (I.activeDialog, null);
	}

	public static void Hide(BaseDialog dialog){
		HideAndRun (dialog, null);
	}

	public static BaseDialog CurrentDialog() {
		return I.activeDialog;
	}

	public static void HideAndRun(BaseDialog dialog, System.Action callback) {
		I.doHideAndRun (dialog, callback);
	}

	void doHideAndRun(BaseDialog dialog, System.Action callback) {
		if (dialog == null)
			return;
		// Only the top dialog may be hidden; any other is logged and left open.
		if (dialog != activeDialog) {
			Debug.LogError("[DialogManager] Hide wrong dialog!!!");
			Debug.LogError("Current dialog: " + ((activeDialog == null) ? DialogIndex.None : activeDialog.dialogID));
			Debug.LogError("Hide dialog: " + dialog.dialogID);
			return;
		}

		// ExecuteWalkOut runs immediately, so WalkOut is called on the dialog being hidden before
		// activeDialog moves to the one beneath.
		StartCoroutine(ExecuteWalkOut());
		viewToLoads.Remove(dialog);

		if (poolDialog.IsSpawned(dialog.gameObject.transform))
			poolDialog.Despawn(dialog.gameObject.transform);

		Resources.UnloadUnusedAssets();

		// activeDialog still refers to the hidden dialog here, so the textures it lists are the
		// ones unloaded.
		if (activeDialog != null) {
			for (int i = 0; i < activeDialog.texturesUnloadWhenDestroy.Count; ++i)
				if (activeDialog.texturesUnloadWhenDestroy[i] != null)
					Resources.UnloadAsset(activeDialog.texturesUnloadWhenDestroy[i]);

			Resources.UnloadUnusedAssets();
		}

		// For example, with A then B shown, hiding B makes A active and walks it in again; hiding
		// A after that leaves activeDialog null.
		if (viewToLoads.Count > 0) {
			activeDialog = viewToLoads[viewToLoads.Count - 1];
			StartCoroutine("ExecuteWalkIn");
		}
		else {
			activeDialog = null;
		}

		// The callback runs after the stack has been updated, so it sees the new active dialog.
		if (callback != null)
			callback();
	}

	IEnumerator ExecuteWalkIn() {
		if (activeDialog != null)
			activeDialog.WalkIn();
		yield break;
	}

	IEnumerator ExecuteWalkOut() {
		if (activeDialog != null)
			activeDialog.WalkOut();
		yield break;
	}
}
