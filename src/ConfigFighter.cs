/*
 * Declares a BNDataTable whose rows are ConfigFighterRecord entries.
 */
using UnityEngine;

public class ConfigFighter: BNDataTable<ConfigFighterRecord>
{
}
