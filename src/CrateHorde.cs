/*
 * Counts the time since the crate became active; once timeToActivate passes or the crate's HP
 * reaches zero, it releases its wave content, kills the crate and disables itself so this happens
 * once.
 */
using UnityEngine;


public class CrateHorde : MonoBehaviour
{
    public Actor actor;

    public MiniWaveContent content;

    public float timeToActivate;

    void Awake()
    {
        if(actor == null)
        {
            actor = GetComponent<Actor>();
        }

        if(content == null)
        {
            content = GetComponent<MiniWaveContent>();
        }
    }

    // Update is called once per frame
    float timeCounter;
    void Update()
    {
        timeCounter += Time.deltaTime;
        if (timeCounter >= timeToActivate || actor.HP <= 0)
        {
            //releases horde inside;
            content.ReleaseContent();
            actor.TakeFinalDamage(10000, false);
            actor.HP = 0;
            this.enabled = false;
        }
    }
}
