/*
 * Declares the battle map table as a BNDataTable of ConfigBattleMapRecord rows.
 */
using UnityEngine;

public class ConfigBattleMap: BNDataTable<ConfigBattleMapRecord>
{
}
