/*
 * Stores a frame range that can be set as serialized data, where each read of delay draws a new
 * value.
 */
using UnityEngine;

[System.Serializable]
public class RandomDelay
{
    public int minFrame;
    public int maxFrame;

    /// <summary>
    /// The integer Random.Range excludes maxFrame, so 2 and 5 give 2, 3 or 4.
    /// </summary>
    public int delay { get => Random.Range(minFrame, maxFrame); }
}
