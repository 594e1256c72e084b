using UnityEngine;

/// <summary>
/// Credits screen, opened from SettingView through the loading view.
/// </summary>
public class CreditView : View
{
    #region Override From View
    public override void WalkedIn()
    {
        // Closes the loading view opened by SettingView before switching here.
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
        ViewManager.SwitchView(ViewIndex.SettingView);
    }
    #endregion
}
