using UnityEngine;

/// <summary>
/// One AI level. Rates are percent chances (0 never, 100 or more always); ranges are distances in
/// world units; action_delay is in seconds.
/// </summary>
[System.Serializable]
public class ConfigAIRecord {

	public int id;
	public int diffcult;

	public float action_delay;

	public int melee_range;
	public int strong_atk_range;
	public int defend_move_range;

	public int melee_rate;
	public int atk_combo_rate;
	public int atk_strong_rate;
	public int normal_skill_rate;
	public int super_skill_rate;
	public int charge_rate;
	public int transorm_rate;
	public int stop_atk_rate;
	public int defend_rate;
	public int block_counter_rate;
	public int counter_block_rate;
	public int counter_atk_rate;
	public int counter_strong_atk_rate;
	public int counter_counter_rate;
	public int dash_counter_rate;
	public int dash_atk_combo_rate;
	public int dash_atk_counter_rate;
	public int dash_atk_strong_rate;
}
