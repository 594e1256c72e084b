/*
 * Shows and toggles the sound and music flags held by DataManager, and leaves for the credits or
 * the menu through the loading view. Setup writes each label as ON or OFF from the current flags,
 * and each toggle flips one flag and rewrites only its own label.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingView : View
{
    #region VARIABLE
    public Text LBL_SOUND;
    public Text LBL_MUSIC;
    #endregion

    #region Override From View
    public override void Setup(ViewParams viewParams)
    {
        if(SingletonMono<DataManager>.I.isSoundOn)
        {
            LBL_SOUND.text = "ON";
        }
        else
        {
            LBL_SOUND.text = "OFF";
        }

        if (SingletonMono<DataManager>.I.isMusicOn)
        {
            LBL_MUSIC.text = "ON";
        }
        else
        {
            LBL_MUSIC.text = "OFF";
        }
    }

    /// <summary>
    /// Closes the loading screen that the previous view opened before switching here.
    /// </summary>
    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }
    #endregion

    #region Public Methods
    public void OnSoundChange()
    {
        // Flips the shared flag directly, so other readers of DataManager see the change at once.
        SingletonMono<DataManager>.I.isSoundOn = !SingletonMono<DataManager>.I.isSoundOn;
        if (SingletonMono<DataManager>.I.isSoundOn)
        {
            LBL_SOUND.text = "ON";
        }
        else
        {
            LBL_SOUND.text = "OFF";
        }
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public void OnCredit()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // The view switch happens only in the callback, after the loading view has started.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(GotoCredit);
    }

    public void OnClose()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(GoBack);
    }

    public void OnMusicChange()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<DataManager>.I.isMusicOn = !SingletonMono<DataManager>.I.isMusicOn;
        if (SingletonMono<DataManager>.I.isMusicOn)
        {
            LBL_MUSIC.text = "ON";
        }
        else
        {
            LBL_MUSIC.text = "OFF";
        }
    }
    #endregion

    #region Delgates
    private void GotoCredit()
    {
        ViewManager.SwitchView(ViewIndex.CreditView);
    }

    private void GoBack()
    {
        ViewManager.BackEmptyWithView(ViewIndex.MenuView, null, null);
    }
    #endregion
}
