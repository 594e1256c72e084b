/*
 * Serializable fighter config row whose level_data holds comma-separated entries.
 */
using UnityEngine;

[System.Serializable]
public class ConfigFighterRecord {

	public int id;
	public string name;
	public string skin_name;
	public string image;
	public string level_data;
	public int ai_level;
	public int unlock_price;
	public CurrencyType price_type;

	public string[] GetLevelData()
	{
		// Spaces are kept, so "1, 2" yields "1" and " 2".
		return level_data.Split (',');
	}
}
