/*
 * Passes a race and skill index to DogListActive.GetDog, returning early for DogRace.None. Start
 * caches the Actor and the ActorCharacterBehaviour from the same GameObject.
 */
using UnityEngine;

public class DogActiveHandler : MonoBehaviour
{
    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    void Start()
    {
        actor = GetComponent<Actor>();
        characterBehaviour = GetComponent<ActorCharacterBehaviour>();
    }

    public void InsertActiveSkill(DogRace race, int skillIndex)
    {
        if (race == DogRace.None)
        {
            return;
        }
        DogListActive.instance.GetDog(race, skillIndex);
    }
}
