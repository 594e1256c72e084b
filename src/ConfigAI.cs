/*
 * Data table of AI records, filtered by difficulty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigAI: BNDataTable<ConfigAIRecord>
{
	public List<ConfigAIRecord> GetAiLevel(int difficult)
	{
		// FindAll returns an empty list when nothing matches.
		return records.FindAll (s => s.diffcult == difficult);
	}
}
