/*
 * Pairs a music track's clip, volume and pitch with one AudioSource. SetSource, AttachSource and
 * BindLoopingSource all bind the source, load the clip and make it loop. One of them must run
 * before any play or stop call, since source is null until then.
 */
using UnityEngine;

[System.Serializable]
public class Music {
	public MusicIndex musicIndex;
	public AudioClip clip;
	public float volume;
	public float pitch;
	private AudioSource source;

	public void SetSource(AudioSource _source){
		source = _source;
		source.clip = clip;
		_source.loop = true;
	}

    public void Stop(){
		source.Stop();
	}

	public void Play(){
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	}

    #region setter

    public void AttachSource(AudioSource _source)
    {
        source = _source;
        source.clip = clip;
        _source.loop = true;
    }

    public void BindLoopingSource(AudioSource _source)
    {
        source = _source;
        source.clip = clip;
        _source.loop = true;
    }

    public void PlayMusic()
    {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }

    public void StopMusic()
    {
        source.Stop();
    }

    public void HaltMusic()
    {
        source.Stop();
    }

    #endregion

}
