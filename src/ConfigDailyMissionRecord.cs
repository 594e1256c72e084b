using UnityEngine;

/// <summary>
/// One daily mission: id is the task id counted through DataManager.UpdateDailyMission, target
/// the count to reach and reward the zeni paid on claim.
/// </summary>
[System.Serializable]
public class ConfigDailyMissionRecord {

	public int id;
	public string name;
	public int target;
	public int reward;
}
