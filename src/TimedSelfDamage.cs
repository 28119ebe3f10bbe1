using UnityEngine;

/// <summary>
/// Deals damageToTake to the parent actor once, timeToTakeDamage seconds after each enable.
/// </summary>
public class TimedSelfDamage : MonoBehaviour
{
    private Actor actor;
    public float timeToTakeDamage = 1f;
    public float damageToTake = 10000f;
    public bool disappearOnDeath;
    private float timeCounter;
    private bool active;

    // Start is called before the first frame update
    void Start()
    {
        actor = GetComponentInParent<Actor>();
    }

    private void OnEnable() {
        // Re-enabling the object restarts the timer and allows one more hit.
        timeCounter = 0f;
        active = false;
    }

    // Update is called once per frame
    void Update()
    {
        timeCounter += Time.deltaTime;
        if (!active && timeCounter > timeToTakeDamage && actor != null) {
            active = true;
            actor.TakeFinalDamage(damageToTake, false, null);
            if (disappearOnDeath) {
                actor.disapearOnDeath = true;
            }
        }
    }
}
