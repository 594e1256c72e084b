/// <summary>
/// Daily mission ids passed to DataManager.UpdateDailyMission. They match the ids in
/// ConfigDailyMission: 1 a versus play, 2 a story play, 3 a survival play, 4 a revive by video.
/// </summary>
public static class IngameDailyMissionType
{
    public const int PLAY_CASINO = 5;
}
