using UnityEngine;

/// <summary>
/// Help screen of the fight, opened from PauseView while the game is paused. Back returns to the
/// pause screen.
/// </summary>
public class HelpView : View
{
    #region Public Methods
    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        // PauseView has no ViewIndex of its own, so this returns to the view that opened the help.
        ViewManager.SwitchBack();
    }
    #endregion
}
