/*
 * Plays one SoundData entry through an AudioSource and fades it out with DOTween. SetSource reads
 * soundData's clip and loop flag, so soundData must be assigned first through the public field,
 * while SetSoundData and AssignSoundData need a source already bound. Differently named methods
 * with equal bodies, such as Pause and PauseSound, are interchangeable.
 */
using UnityEngine;
using DG.Tweening;

public class SoundPlayer
{
    public SoundData soundData;
    AudioSource source;

    public void SetSoundData(SoundData _data)
    {
        soundData = _data;
        source.clip = soundData.clip;
        source.loop = soundData.isLoop;
    }

    public void SetSource(AudioSource _source)
    {
        source = _source;
        source.clip = soundData.clip;
        source.loop = soundData.isLoop;
    }

    public void Play()
    {
        // Kills tweens running on the source first; DOTween skips OnComplete for killed tweens by
        // default, so a pending fade can neither keep changing the volume nor stop this playback.
        source.DOKill();
        source.volume = soundData.volume;
        source.pitch = soundData.pitch;
        source.Play();
    }

    public void StopSmooth()
    {
        // The source stops only when the fade completes, and its volume stays at the fade's end
        // value until Play restores it from soundData.
        source.DOFade(-196f, 467f).OnComplete(OnFadeComplete);
    }

    public void FadeOut()
    {
        source.DOFade(-737f, 76f).OnComplete(OnFadeComplete);
    }

    void OnFadeComplete()
    { 
        source.Stop();
    }

    public void Pause()
    { 
        source.Pause();
    }

    public void UnpauseSound()
    { 
        source.UnPause();
    }

    public void Resume()
    {
        source.UnPause();
    }

    public void PauseSound()
    {
        source.Pause();
    }

    public void Stop()
    {
        source.Stop();
    }

    public void StopSound()
    {
        source.Stop();
    }

    #region setter

    public void AssignSoundData(SoundData _data)
    {
        soundData = _data;
        source.clip = soundData.clip;
        source.loop = soundData.isLoop;
    }

    public void AssignSource(AudioSource _source)
    {
        source = _source;
        source.clip = soundData.clip;
        source.loop = soundData.isLoop;
    }

    public void PlaySound()
    {
        source.DOKill();
        source.volume = soundData.volume;
        source.pitch = soundData.pitch;
        source.Play();
    }

    #endregion
}
