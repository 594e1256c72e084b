/*
 * Runs the mode-and-difficulty selection screen. Setup shows the player's zeni and loads the saved
 * difficulty, and selecting a mode or cycling the difficulty changes one field and redraws through
 * UpdateMode. OnGo copies the current choice into GameManager, then starts the loading view, whose
 * callback switches to the next view. OnBack likewise goes back to the menu only once the loading
 * view calls back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SelectModeView : View
{
    #region Variable
    public Text LBL_ZENI;
    public Text LBL_MODE_NAME;
    public Text LBL_REWARD;
    public Text LBL_DIFFICULT;
    public Text LBL_RULE;
    public Button[] BTN_MODES;

    /// <summary>
    /// Tint for the highlighted mode button. Every other button in UpdateMode is reset to white.
    /// </summary>
    private static Color SELECTED_COLOR = new Color(241f / 255f, 1f, 0f);

    /// <summary>
    /// Starts as VERSUS, so OnGo works even if the player never picks a mode.
    /// </summary>
    private GameMode selectMode = GameMode.VERSUS;
    /// <summary>
    /// Loaded from save data in Setup and written back on every change.
    /// </summary>
    private GameDifficult mDifficult;
    #endregion

    #region Implement Pure Virtual
    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MAIN);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }
    #endregion

    #region IMPLEMENT ABSTRACT METHODs
     /// <summary>
     /// Must run before UpdateMode can use mDifficult, since UpdateMode reads it to find the config
     /// record.
     /// </summary>
     public override void Setup(ViewParams viewParams)
    {
        LBL_ZENI.text = SingletonMono<DataManager>.I.zeni.ToString();
        mDifficult = SingletonMono<DataManager>.I.saveData.gameDifficult;
        UpdateMode();
    }
    #endregion

    #region Public Methods
    public void OnSelectMode(int mode)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        selectMode = (GameMode)mode;
        UpdateMode();
    }

    /// <summary>
    /// Steps EASY to MEDIUM to HARD and back to EASY; any other value also falls back to EASY. The
    /// new value is saved at once, so it carries over to the next Setup.
    /// </summary>
    public void OnDifficultChange()
    {      
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        if (mDifficult == GameDifficult.EASY)
        {
            mDifficult = GameDifficult.MEDIUM;
        }
        else if (mDifficult == GameDifficult.MEDIUM)
        {
            mDifficult = GameDifficult.HARD;
        }
        else
        {
            mDifficult = GameDifficult.EASY;
        }
        SingletonMono<DataManager>.I.saveData.gameDifficult = mDifficult;
        SingletonMono<DataManager>.I.SaveGameData();
        UpdateMode();
    }

    public void OnGo()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GameManager>.I.gameMode = selectMode;
        SingletonMono<GameManager>.I.gameDifficult = mDifficult;
        // VERSUS and SURVIVAL lead to ArcadeView through GotoBattle; every other mode switches to
        // VersusView instead.
        if(selectMode == GameMode.VERSUS || selectMode == GameMode.SURVIVAL)
        {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(GotoBattle);
        }
        else
        {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
            {
                ViewManager.SwitchView(ViewIndex.VersusView);
            });
        }
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(GoBack);
    }
    #endregion

    #region Private Methods
    private void UpdateMode()
    {
        int index = (int)selectMode;
        int level = (int)mDifficult;
        // Config records come in groups of four per difficulty level, so a difficulty value of 2
        // and a mode value of 1 read record 2 * 4 + 1 = 9.
        int record = level * 4 + index;
        ConfigGameModeRecord gameModeRecord = ConfigDataManager.configGameMode.GetRecord(record);
        LBL_MODE_NAME.text = string.Format("{0} MODE", gameModeRecord.name);
        LBL_RULE.text = gameModeRecord.rule;
        LBL_DIFFICULT.text = string.Format("DIFFICULTY: {0}", mDifficult.ToString());
        // Survival shows a placeholder in place of the record's reward.
        if(selectMode == GameMode.SURVIVAL)
        {
            LBL_REWARD.text = "x???";
        }
        else
        {
            LBL_REWARD.text = string.Format("x {0}", gameModeRecord.reward);
        }

        for (int i = 0; i < BTN_MODES.Length; i++)
        {
            BTN_MODES[i].image.color = Color.white;
        }
        // Buttons are indexed by the mode's integer value, so the array order must match GameMode.
        BTN_MODES[(int)selectMode].image.color = SELECTED_COLOR;
    }
    #endregion


    #region Delegate
    private void GotoBattle()
    {
        ViewManager.SwitchView(ViewIndex.ArcadeView);
    }

    private void GoBack()
    {
        ViewManager.BackEmptyWithView(ViewIndex.MenuView, null, null);
    }
    #endregion

}
