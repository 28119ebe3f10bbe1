using UnityEngine;

/// <summary>
/// Fades a light sprite and a circle sprite in with fillPercent through an easing curve. After
/// cutoff it fades them out over a time proportional to how full they were, then destroys itself.
/// </summary>
public class EffectReviveLight : MonoBehaviour
{
	public SpriteRenderer sprite_light;
	public SpriteRenderer sprite_circle;

	public Color finalLightColor;
	public Color finalCircleColor;

	[Range(0, 1)]
	public float fillPercent;
	[Range(0, 1)]
	public float perc;

	public EaseTransition initialEase;
	public float falloffTime = 1;
	float falloffTimeCounter;
	public EaseTransition fallofEase;

	Color lightColor;
	Color circleColor;

	bool cutoff;

	void Start()
	{
		sprite_light.color = Color.clear;
		sprite_circle.color = Color.clear;
	}

	void Update()
    {
		if (cutoff)
		{
			falloffTimeCounter -= Time.deltaTime;
			// Clamping at zero lets perc reach exactly 0, which triggers the destroy below.
			falloffTimeCounter = falloffTimeCounter < 0 ? 0 : falloffTimeCounter;
			perc = falloffTimeCounter / falloffTime;
			sprite_light.color = Color.Lerp(Color.clear, finalLightColor, Easing.Ease(perc, fallofEase));
			sprite_circle.color = Color.Lerp(Color.clear, finalCircleColor, Easing.Ease(perc, fallofEase));

			if (perc == 0)
			{
				Destroy(this.gameObject);
			}
		}
		else
		{
			sprite_light.color = Color.Lerp(Color.clear, finalLightColor, Easing.Ease(fillPercent, initialEase));
			sprite_circle.color = Color.Lerp(Color.clear, finalCircleColor, Easing.Ease(fillPercent, initialEase));
		}
	}

	public void SetFillPercent(float percent)
	{
		fillPercent = percent;

		// Reaching full fill starts the falloff on its own.
		if (fillPercent >= 1)
		{
			Cutoff();
		}
	}

	public void Cutoff()
	{
		cutoff = true;
		// With falloffTime 1 and fillPercent 0.4, the fade lasts 0.4 seconds and perc starts at
		// 0.4. A fill of 0 makes perc 0 on the next frame, so the object is destroyed at once.
		falloffTimeCounter = falloffTime * fillPercent;
	}
}
