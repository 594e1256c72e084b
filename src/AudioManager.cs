/*
 * Plays menu sound effects and background music, one AudioSource per configured entry. Start gives
 * each element of sounds and musics its own child GameObject and AudioSource through SetSource, so
 * sources exist only once Start has run. Play calls check the matching DataManager toggle, then
 * play the first entry whose index matches. Music plays also record currentMusic, which the stop
 * methods use to find the track.
 */
using UnityEngine;

public class AudioManager : SingletonMono<AudioManager>
{
    public MenuSound[] sounds;

    public Music[] musics;

    private MusicIndex currentMusic;

    private void Start()
    {
        for (int i = 0; i < this.sounds.Length; i++)
        {
            GameObject soundObject = new GameObject("sound_" + i);
            soundObject.transform.SetParent(this.transform);
            this.sounds[i].SetSource(soundObject.AddComponent<AudioSource>());
        }

        for (int j = 0; j < this.musics.Length; j++)
        {
            GameObject musicObject = new GameObject("music_" + j);
            musicObject.transform.SetParent(this.transform);
            this.musics[j].SetSource(musicObject.AddComponent<AudioSource>());
        }
    }

    public void PlaySound(MenuSoundIndex _index)
    {
        // With sound off the call returns at once and nothing is queued for later; PlaySoundEffect
        // has the same body.
        if (!SingletonMono<DataManager>.I.isSoundOn)
        {
            return;
        }

        for (int i = 0; i < this.sounds.Length; i++)
        {
            if (this.sounds[i].soundIndex == _index)
            {
                this.sounds[i].Play();
                return;
            }
        }
    }

    public void PlayMusicTrack(MusicIndex _index)
    {
        if (!SingletonMono<DataManager>.I.isMusicOn)
        {
            return;
        }

        for (int i = 0; i < this.musics.Length; i++)
        {
            if (this.musics[i].musicIndex == _index)
            {
                this.musics[i].Play();
                // currentMusic changes only when a track starts, so with music off or an unknown
                // index it keeps its previous value. PlayMusic has the same body.
                this.currentMusic = _index;
                return;
            }
        }
    }

    public void StopMusic()
    {
        for (int i = 0; i < this.musics.Length; i++)
        {
            // Before any music plays, currentMusic holds the enum's zero value, so the entry with
            // that index is stopped if one exists. StopCurrentMusic has the same body, and neither
            // clears currentMusic.
            if (this.musics[i].musicIndex == currentMusic)
            {
                this.musics[i].Stop();
                return;
            }
        }
    }

    public void PlaySoundEffect(MenuSoundIndex _index)
    {
        if (!SingletonMono<DataManager>.I.isSoundOn)
        {
            return;
        }

        for (int i = 0; i < this.sounds.Length; i++)
        {
            if (this.sounds[i].soundIndex == _index)
            {
                this.sounds[i].Play();
                return;
            }
        }
    }

    public void PlayMusic(MusicIndex _index)
    {
        if (!SingletonMono<DataManager>.I.isMusicOn)
        {
            return;
        }

        for (int i = 0; i < this.musics.Length; i++)
        {
            if (this.musics[i].musicIndex == _index)
            {
                this.musics[i].Play();
                this.currentMusic = _index;
                return;
            }
        }
    }

    public void StopCurrentMusic()
    {
        for (int i = 0; i < this.musics.Length; i++)
        {
            if (this.musics[i].musicIndex == currentMusic)
            {
                this.musics[i].Stop();
                return;
            }
        }
    }
}
