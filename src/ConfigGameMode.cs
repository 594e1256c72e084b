using UnityEngine;

/// <summary>
/// Twelve rows, four modes per difficulty: row = difficulty * 4 + mode.
/// </summary>
public class ConfigGameMode: BNDataTable<ConfigGameModeRecord>
{
}
