using UnityEngine;

/// <summary>
/// One fighter sound as SoundPlayer plays it.
/// </summary>
[System.Serializable]
public class SoundData
{
    public AudioClip clip;
    public bool isLoop;
    public float volume;
    public float pitch;
}
