using UnityEngine;

/// <summary>
/// At start, advances the particle system and its children by simulationTime seconds, then plays
/// it, so it starts already populated.
/// </summary>
public class ParticleSystemSetPrewarmTime : MonoBehaviour
{
	public ParticleSystem particleSystem;
	public float simulationTime;

	void Start()
	{
		if ( particleSystem != null )
        {
			particleSystem.Simulate( simulationTime, true );
			particleSystem.Play();
        }
	}
}
