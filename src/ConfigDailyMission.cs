/*
 * Declares a BNDataTable whose rows are ConfigDailyMissionRecord entries.
 */
using UnityEngine;

public class ConfigDailyMission: BNDataTable<ConfigDailyMissionRecord>
{
}
