using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A data table asset: one record per row. GetRecord reads row i, so a row's index is its id
/// wherever callers look rows up by id.
/// </summary>
public class BNDataTable<T> : ScriptableObject
{
	public List<T> records;

	/// <summary>
	/// Throws ArgumentOutOfRangeException for a row that does not exist.
	/// </summary>
	public T GetRecord(int i)
	{
		return records [i];
	}
}
