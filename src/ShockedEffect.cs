/*
 * Flashes the parent actor's sprite between white and black while that actor is shock-stunned, and
 * for a 0.5 s window after enabling or RestartShockEffect. OnEnable caches the actor, the
 * AnimationHandler's sprite renderer, its material and the original _Color and _Emission.
 * FixedUpdate retries the material lookup when it is missing. The first step of a stun plays
 * sfxShock once. When neither the stun nor the window remains, and on disable, the original
 * colours are written back.
 */
using System;
using UnityEngine;

public class ShockedEffect : MonoBehaviour
{
	private Actor parentActor;

	private AnimationHandler animationHandler;

	private SpriteRenderer spriteRenderer;

	public bool inShock;

	public bool wasInShock;

	public int whiteFrames;

	public int blackFrames;

	private bool whiteBlack = true;

	[FMODUnity.EventRef]
	public string sfxShock;

	private MaterialPropertyBlock props;

	private int frameCounter;

	private float startCooldownCounter;

	private float startCooldown = 0.5f;

	private Color originalColor;

	private Color originalEmission;

	private Material mat;

	private void OnEnable()
	{
		// FixedUpdate reads parentActor.currentState, so an Actor must exist above this object.
		parentActor = GetComponentInParent<Actor>();
		animationHandler = GetComponentInParent<AnimationHandler>();
		if (animationHandler != null)
		{
			spriteRenderer = animationHandler.spriteRenderer;
			props = new MaterialPropertyBlock();
			// Reading renderer.material gives this renderer its own material instance, so colour
			// changes do not reach other sprites sharing the asset.
			mat = spriteRenderer.material;
			// Errors while reading the colours are ignored, and the stored originals keep their
			// previous values.
			try
			{
				originalColor = mat.GetColor("_Color");
				originalEmission = mat.GetColor("_Emission");
			}
			catch (Exception)
			{
			}
		}
		startCooldownCounter = startCooldown;
	}

	public void RestartShockEffect()
	{
		startCooldownCounter = startCooldown;
	}

	private void FixedUpdate()
	{
		if (mat == null)
		{
			if (spriteRenderer == null)
			{
				return;
			}
			mat = spriteRenderer.material;
			if (mat == null)
			{
				return;
			}
			try
			{
				originalColor = mat.GetColor("_Color");
				originalEmission = mat.GetColor("_Emission");
			}
			catch (Exception)
			{
			}
		}
		if (mat == null || spriteRenderer == null)
		{
			return;
		}
		if (parentActor.currentState == Global.ActorStates.state_shockStunned)
		{
			if (!inShock)
			{
				if (!string.IsNullOrEmpty(sfxShock))
				{
					SoundEffectsHandler.instance.PlaySfx(sfxShock, base.transform.position);
				}
				inShock = true;
			}
		}
		else
		{
			inShock = false;
		}
		// The window counts down on every step, whether or not the actor is stunned.
		if (startCooldownCounter > 0f)
		{
			startCooldownCounter -= Time.deltaTime;
		}
		if (inShock || startCooldownCounter > 0f)
		{
			if (!wasInShock)
			{
				wasInShock = true;
			}
			// The counter increments before the comparison, so each colour lasts its frame count
			// plus one step: whiteFrames 2 gives 3 steps of white.
			if (whiteBlack)
			{
				try
				{
					mat.SetColor("_Color", Color.white);
					mat.SetColor("_Emission", Color.white);
				}
				catch (Exception)
				{
				}
				frameCounter++;
				if (frameCounter > whiteFrames)
				{
					frameCounter = 0;
					whiteBlack = false;
				}
			}
			else
			{
				try
				{
					mat.SetColor("_Color", Color.black);
					mat.SetColor("_Emission", Color.black);
				}
				catch (Exception)
				{
				}
				frameCounter++;
				if (frameCounter > blackFrames)
				{
					frameCounter = 0;
					whiteBlack = true;
				}
			}
		}
		else if (!inShock && wasInShock)
		{
			wasInShock = false;
			try
			{
				mat.SetColor("_Color", originalColor);
				mat.SetColor("_Emission", originalEmission);
			}
			catch (Exception)
			{
			}
		}
	}

	private void OnDisable()
	{
		if (mat != null)
		{
			try
			{
				mat.SetColor("_Color", originalColor);
				mat.SetColor("_Emission", originalEmission);
			}
			catch (Exception)
			{
			}
		}
	}
}
