/*
 * Serializable level record; level_data is split into string parts on demand, either on 'A' or on
 * 'a'.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo
{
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
        // The split is case-sensitive, so a lowercase 'a' stays inside a part here.
        return level_data.Split('A');
    }

    public string[] SplitLevelDataLowercase()
    {
        return level_data.Split('a');
    }
}
