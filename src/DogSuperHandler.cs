/*
 * On start, caches this object's Actor and ActorCharacterBehaviour, then, when an equip handler
 * exists, passes its super race to InsertSuperSkill, which ignores None and otherwise looks the
 * race up in DogListSuper.
 */
using UnityEngine;

public class DogSuperHandler : MonoBehaviour
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;

    void Start()
    {
        actor = GetComponent<Actor>();
        characterBehaviour = GetComponent<ActorCharacterBehaviour>();

        if (DogEquipHandler.instance != null)
            InsertSuperSkill(DogEquipHandler.instance.super);
    }

    public void InsertSuperSkill(DogRace race)
    {
        if (race == DogRace.None)
            return;

        DogListSuper.instance.GetDog(race);
    }
}
