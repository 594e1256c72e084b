using UnityEngine;

/// <summary>
/// Plays a fighter's sounds, given as SoundData by its current power level.
/// </summary>
public class AudioHandle : MonoBehaviour
{
    public void InitAudio(SoundData[] soundData)
    {
    }

    public void LoadAudio(SoundData[] soundData)
    {
    }

    public void PlaySound(SoundIndex index)
    {
    }

    public void PauseSound(SoundIndex index)
    {
    }

    public void ResumeSound(SoundIndex index)
    {
    }

    public void StopSoundSmooth(SoundIndex index)
    {
    }
}
