/*
 * Plays clip at this object's position each time it is enabled; volume applies only when there is
 * no SoundEffectsHandler.
 */
using UnityEngine;

public class SoundOnEnable : MonoBehaviour
{
	private void OnEnable()
	{
		if (SoundEffectsHandler.instance != null)
		{
			SoundEffectsHandler.instance.PlaySfx(this.clip, base.transform.position);
		}
		else
		{
			AudioSource.PlayClipAtPoint(this.clip, base.gameObject.transform.position, this.volume);
		}
	}

	public AudioClip clip;

	public float volume = 1f;
}
