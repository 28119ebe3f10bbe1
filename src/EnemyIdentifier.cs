/*
 * Tags an enemy with an identifier, world and type, and sets a dead flag once its actor's HP drops
 * to zero or below or the actor enters the dead state.
 */
using UnityEngine;

public class EnemyIdentifier : MonoBehaviour
{
    public string identifier;
    public GameWorlds wolrdFrom;
    public EnemyType type;

    private bool dead;
    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;

    private void Start()
    {
        actor = GetComponent<Actor>();
        characterBehaviour = GetComponent<ActorCharacterBehaviour>();
    }

    private void OnEnable()
    {
        // Cleared on every enable so a re-enabled object starts alive again.
        dead = false;
    }

    private void Update()
    {
        //count as dead
        if(actor.HP <= 0 || actor.state_dead)
        {
            if (!dead)
            {
                dead = true;
            }
        }
    }
}
