/*
 * Plays a tower's build, charge, fire, reload, hit and destroyed sounds through one AudioSource,
 * with each action mapped to an inspector clip and volume.
 */
using UnityEngine;

public class TowerSoundEffects : MonoBehaviour
{
	private void Start()
	{
		// An AudioSource set in the inspector takes precedence over one found on this object.
		if (this.audioSource == null)
		{
			this.audioSource = base.GetComponent<AudioSource>();
		}
	}

	public void PlayAudio(AudioClip audioClip, float volume)
	{
		// Whatever is playing stops first, even when the new clip is null, so a missing clip
		// leaves the tower silent.
		if (this.audioSource.isPlaying)
		{
			this.audioSource.Stop();
		}
		if (audioClip != null)
		{
			this.audioSource.clip = audioClip;
			this.audioSource.volume = volume;
			this.audioSource.Play();
		}
	}

	public void PlayAudio(TowerBasicActions action)
	{
		// Any action without a case plays nothing and leaves the current sound running.
		switch (action)
		{
		case TowerBasicActions.build:
			this.PlayAudio(this.build, this.buildVolume);
			break;
		case TowerBasicActions.charge:
			this.PlayAudio(this.charge, this.chargeVolume);
			break;
		case TowerBasicActions.fire:
			this.PlayAudio(this.fire, this.fireVolume);
			break;
		case TowerBasicActions.reload:
			this.PlayAudio(this.reload, this.reloadVolume);
			break;
		case TowerBasicActions.getHit:
			this.PlayAudio(this.getHit, this.getHitVolume);
			break;
		case TowerBasicActions.destroyed:
			this.PlayAudio(this.destroyed, this.destroyedVolume);
			break;
		}
	}

	[Header("Controller")]
	public AudioSource audioSource;

	public AudioClip build;

	public AudioClip charge;

	public AudioClip fire;

	public AudioClip reload;

	public AudioClip getHit;

	public AudioClip destroyed;

	[Header("SoundEffects")]
	public float buildVolume = 1f;

	public float chargeVolume = 1f;

	public float fireVolume = 1f;

	public float reloadVolume = 1f;

	public float getHitVolume = 1f;

	public float destroyedVolume = 1f;
}
