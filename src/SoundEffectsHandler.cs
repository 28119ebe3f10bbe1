/*
 * Plays one-shot sounds two ways: Unity AudioClips through copies of the SfxAudioSource prefab,
 * and FMOD events by path through RuntimeManager. PlaySfx(string) and Play2DSfx pass through
 * CheckSFXCooldown, which blocks any address already in the cooldown list so an event cannot
 * stack, and Update counts those entries down every frame. Update also pauses every AudioSource in
 * sources when GeneralGameController reports a pause, and plays them again when it ends. The
 * static instance is set in Awake, and the last Awake wins.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FMODUnity;
using UnityEngine;

public class SoundEffectsHandler : MonoBehaviour
{
	private void Awake()
	{
		SoundEffectsHandler.instance = this;
		this.studioSystem = RuntimeManager.StudioSystem;
		this.sfxCooldown = new List<SfxCooldown>();
	}

	private void Update()
	{
		this.CleanList();
		this.CleanCooldowns();
		if (GeneralGameController.instance != null)
		{
			if (GeneralGameController.instance.IsPaused())
			{
				// audioPause makes the pause and the resume each happen once per transition rather
				// than every frame.
				if (!this.audioPause)
				{
					this.audioPause = true;
					for (int i = 0; i < this.sources.Count; i++)
					{
						this.sources[i].Pause();
					}
				}
			}
			else if (this.audioPause)
			{
				this.audioPause = false;
				for (int j = 0; j < this.sources.Count; j++)
				{
					this.sources[j].Play();
				}
			}
		}
	}

	private void CleanList()
	{
		// Walking backward lets RemoveAt run without shifting entries that have not been checked
		// yet; destroyed sources compare equal to null.
		for (int i = this.sources.Count - 1; i >= 0; i--)
		{
			if (this.sources[i] == null)
			{
				this.sources.RemoveAt(i);
			}
		}
	}

	private void CleanCooldowns()
	{
		for (int i = this.sfxCooldown.Count - 1; i >= 0; i--)
		{
			// The countdown uses scaled frame time. With cooldownTime 0.1 at 60 frames per second
			// an entry reaches zero after about 6 frames, and while Time.timeScale is 0 it never
			// does.
			this.sfxCooldown[i].cooldown -= Time.deltaTime;
			if (this.sfxCooldown[i].cooldown <= 0f)
			{
				this.sfxCooldown.RemoveAt(0);
			}
		}
	}

	public void PlaySfx(AudioClip clip, bool twoDimention = false)
	{
		if (clip != null)
		{
			// The prefab must carry an AudioSource and a SelfDestruct. The sound plays at the
			// world origin.
			GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this.SfxAudioSource);
			gameObject.transform.position = global::UnityEngine.Vector3.zero;
			AudioSource component = gameObject.GetComponent<AudioSource>();
			component.clip = clip;
			if (twoDimention)
			{
				// A spatialBlend of 0 makes Unity play the clip fully 2D, with no distance
				// falloff.
				component.spatialBlend = 0f;
			}
			component.Play();
			// CountDown gets the clip length in seconds.
			gameObject.GetComponent<SelfDestruct>().CountDown = clip.length;
		}
	}

	public void PlaySfx(AudioClip clip, float volume, bool twoDimention = false)
	{
		if (clip != null)
		{
			GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this.SfxAudioSource);
			gameObject.transform.position = global::UnityEngine.Vector3.zero;
			AudioSource component = gameObject.GetComponent<AudioSource>();
			component.clip = clip;
			component.volume = volume;
			if (twoDimention)
			{
				component.spatialBlend = 0f;
			}
			component.Play();
			gameObject.GetComponent<SelfDestruct>().CountDown = clip.length;
		}
	}

	public void PlaySfx(AudioClip clip, Vector3 position)
	{
		if (clip != null)
		{
			GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this.SfxAudioSource);
			gameObject.transform.position = position;
			AudioSource component = gameObject.GetComponent<AudioSource>();
			component.clip = clip;
			component.Play();
			gameObject.GetComponent<SelfDestruct>().CountDown = clip.length;
		}
	}

	public void PlaySfx(AudioClip clip, Vector3 position, float volume)
	{
		if (clip != null)
		{
			GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this.SfxAudioSource);
			gameObject.transform.position = position;
			AudioSource component = gameObject.GetComponent<AudioSource>();
			component.clip = clip;
			component.volume = volume;
			component.Play();
			gameObject.GetComponent<SelfDestruct>().CountDown = clip.length;
		}
	}

	public void PlaySfx(AudioClip clip, Transform parent, float volume)
	{
		if (clip != null)
		{
			GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this.SfxAudioSource);
			// Parenting makes the sound follow parent, starting at its origin.
			gameObject.transform.parent = parent;
			gameObject.transform.localPosition = Vector3.zero;
			AudioSource component = gameObject.GetComponent<AudioSource>();
			component.clip = clip;
			component.volume = volume;
			component.Play();
			gameObject.GetComponent<SelfDestruct>().CountDown = clip.length;
		}
	}

	public void PlaySfx(string fmodEvent)
	{
		if (string.IsNullOrWhiteSpace(fmodEvent))
		{
			return;
		}
		// A false result means the same path played within the cooldown, and the call is dropped
		// silently.
		if (this.CheckSFXCooldown(fmodEvent))
		{
			this.FMODPlaySfx(fmodEvent);
		}
	}

	public void Play2DSfx(string fmodEvent)
	{
		if (string.IsNullOrWhiteSpace(fmodEvent))
		{
			return;
		}
		// Goes through the same cooldown check and FMODPlaySfx call as PlaySfx(string).
		if (this.CheckSFXCooldown(fmodEvent))
		{
			this.FMODPlaySfx(fmodEvent);
		}
	}

	public void FMODPlaySfx(string eventToPlay)
	{
		if (string.IsNullOrWhiteSpace(eventToPlay))
		{
			return;
		}
		FMOD.Studio.EventInstance eventInstance = RuntimeManager.CreateInstance(eventToPlay);
		// The event path is pinned, and its handle pointer is stored as the instance's user data.
		GCHandle gchandle = GCHandle.Alloc(eventToPlay, GCHandleType.Pinned);
		eventInstance.setUserData(GCHandle.ToIntPtr(gchandle));
		eventInstance.start();
		// Releasing right after start lets FMOD free the instance once it finishes, so nothing
		// here has to stop it.
		eventInstance.release();
	}

	public void PlaySfx(string fmodEvent, Vector3 position)
	{
		if (string.IsNullOrWhiteSpace(fmodEvent))
		{
			return;
		}
		// This overload skips the cooldown check, so repeated calls all play.
		this.FMODPlaySfx(fmodEvent, position);
	}

	public void FMODPlaySfx(string eventToPlay, Vector3 position)
	{
		if (string.IsNullOrWhiteSpace(eventToPlay))
		{
			return;
		}
		FMOD.Studio.EventInstance eventInstance = RuntimeManager.CreateInstance(eventToPlay);
		GCHandle gchandle = GCHandle.Alloc(eventToPlay, GCHandleType.Pinned);
		eventInstance.setUserData(GCHandle.ToIntPtr(gchandle));
		// Position is set before start, so the event begins at that point.
		eventInstance.set3DAttributes(RuntimeUtils.To3DAttributes(position));
		eventInstance.start();
		eventInstance.release();
	}

	private bool CheckSFXCooldown(string address)
	{
		// Example: two calls for one path in the same frame. The first finds no match, adds an
		// entry with cooldownTime and returns true; the second finds that entry and returns false.
		bool result = true;
		for (int i = 0; i < this.sfxCooldown.Count; i++)
		{
			if (this.sfxCooldown[i].sfx_address == address)
			{
				result = false;
				break;
			}
		}
		if (result)
		{
			SfxCooldown sfxCooldown = new SfxCooldown();
			sfxCooldown.sfx_address = address;
			sfxCooldown.cooldown = this.cooldownTime;
			this.sfxCooldown.Add(sfxCooldown);
		}
		return result;
	}

	public static SoundEffectsHandler instance;

	public GameObject SfxAudioSource;

	public List<AudioSource> sources;

	private bool audioPause;

	private FMOD.Studio.System studioSystem;

	private List<SfxCooldown> sfxCooldown;

	private float cooldownTime = 0.1f;
}
