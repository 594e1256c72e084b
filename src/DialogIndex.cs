/// <summary>
/// Identifies a dialog for DialogManager; None means no dialog.
/// </summary>
public enum DialogIndex
{
    None,
    MessageDialog,
    ExitGameDialog,
    DailyLoginDialog,
    BuyZeniDialog,
    MessageWithOptionDialog,
    BuyDiamondDialog,
    BuyStarterPackDialog,
    BuyComboPack1Dialog,
    BuyComboPack2Dialog,
    YesNoDialog,
    BoosterDialog,
    AchievementDialog,
    PlayDialog
}
