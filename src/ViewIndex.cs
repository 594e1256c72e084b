/// <summary>
/// Identifies a screen for ViewManager.
/// </summary>
public enum ViewIndex
{
    EmptyView,
    MenuView,
    MainMenuView,
    SelectModeView,
    ArcadeView,
    VersusView,
    CustomView,
    PrepareFightView,
    ShopView,
    CasinoView,
    SettingView,
    CreditView,
    TutorialView,
    HelpView,
    PauseView,
    RewardView
}
