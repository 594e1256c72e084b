/*
 * One serializable row of the battle map table: an id and a name.
 */
using UnityEngine;

[System.Serializable]
public class ConfigBattleMapRecord {

	public int id;
	public string name;
}
