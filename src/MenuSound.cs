/*
 * Pairs one menu clip with its volume and pitch and plays it on an AudioSource; SetSource or
 * AssignSource, which have the same effect, must run first, since source is null until then.
 */
using UnityEngine;

[System.Serializable]
public class MenuSound {
	public MenuSoundIndex soundIndex;
	public AudioClip clip;
	public float volume;
	public float pitch;
	private AudioSource source;

	public void SetSource(AudioSource _source){
		source = _source;
		source.clip = clip;
	}

	public void Play(){
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	}

    #region setter

    public void AssignSource(AudioSource _source)
    {
        source = _source;
        source.clip = clip;
    }

    public void PlayClip()
    {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }
    #endregion

}
