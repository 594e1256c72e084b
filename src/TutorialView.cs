using UnityEngine;

/// <summary>
/// How-to-play screen, opened from MenuView through the loading view.
/// </summary>
public class TutorialView : View
{
    #region Override From View
    public override void WalkedIn()
    {
        // Closes the loading view opened by MenuView before switching here.
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }
    #endregion

    #region Public Methods
    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(GoBack);
    }
    #endregion

    #region Delgates
    private void GoBack()
    {
        ViewManager.BackEmptyWithView(ViewIndex.MenuView, null, null);
    }
    #endregion
}
