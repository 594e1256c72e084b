/*
 * Serializable game mode row storing difficulty as an int for GameDifficult.
 */
using UnityEngine;

[System.Serializable]
public class ConfigGameModeRecord {

	public int id;
	public string name;
	public int reward;

	public int limit_time;

	public string trainer_img;
	public string rule;

	public int difficult;

	public GameDifficult GetGameDifficult()
	{
		// The cast is unchecked, so any integer passes through, even without a matching enum
		// member.
		return (GameDifficult)difficult;
	}
		
}
