using UnityEngine;

/// <summary>
/// A screen with no script of its own: TutorialView and CreditView, reached through the loading
/// view, and HelpView, reached from PauseView. Back returns to the screen it came from.
/// </summary>
public class InfoView : View
{
    /// <summary>
    /// True for the menu screens: WalkedIn closes the loading view and back goes through it.
    /// </summary>
    public bool throughLoadView = true;

    #region Override From View
    public override void WalkedIn()
    {
        if (throughLoadView)
            SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }
    #endregion

    #region Public Methods
    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        if (throughLoadView)
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchBack());
        else
            ViewManager.SwitchBack();
    }
    #endregion
}
