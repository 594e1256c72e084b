using UnityEngine;

/// <summary>
/// Plays a fighter's sounds, given as SoundData by its current power level. The data is indexed by
/// SoundIndex: entry i is the sound (SoundIndex)i, and each has its own SoundPlayer and AudioSource.
/// </summary>
public class AudioHandle : MonoBehaviour
{
    SoundPlayer[] players = new SoundPlayer[0];

    /// <summary>
    /// Adds one AudioSource per entry to this object.
    /// </summary>
    public void InitAudio(SoundData[] soundData)
    {
        players = new SoundPlayer[soundData.Length];
        for (int i = 0; i < soundData.Length; i++)
        {
            players[i] = new SoundPlayer();
            // SetSource reads soundData, so it is assigned first.
            players[i].soundData = soundData[i];
            players[i].SetSource(gameObject.AddComponent<AudioSource>());
        }
    }

    /// <summary>
    /// A new power level's sounds, on the sources InitAudio made.
    /// </summary>
    public void LoadAudio(SoundData[] soundData)
    {
        for (int i = 0; i < players.Length && i < soundData.Length; i++)
        {
            players[i].SetSoundData(soundData[i]);
        }
    }

    /// <summary>
    /// Silent while the battle is muted, or when the data has no entry for the index.
    /// </summary>
    public void PlaySound(SoundIndex index)
    {
        if (SingletonMono<InGameManager>.I.isMute)
            return;
        SoundPlayer player = GetPlayer(index);
        if (player != null)
            player.Play();
    }

    public void PauseSound(SoundIndex index)
    {
        SoundPlayer player = GetPlayer(index);
        if (player != null)
            player.Pause();
    }

    public void ResumeSound(SoundIndex index)
    {
        SoundPlayer player = GetPlayer(index);
        if (player != null)
            player.Resume();
    }

    public void StopSoundSmooth(SoundIndex index)
    {
        SoundPlayer player = GetPlayer(index);
        if (player != null)
            player.StopSmooth();
    }

    SoundPlayer GetPlayer(SoundIndex index)
    {
        int i = (int)index;
        return i < players.Length ? players[i] : null;
    }
}
