/*
 * On start, equips race as the passive in slot 0 if DogListPassive knows it, or else as the super
 * if DogListSuper does. It then inserts the matching skill into every multiplayer player, or into
 * the single Player, and refreshes the HUD.
 */
using UnityEngine;

public class DogEquipOnActivate : MonoBehaviour
{
    public DogRace race;
    private bool passiveDog;
    /// <summary>
    /// Because it is public, superDog can be preset; the super skill is then inserted even when
    /// neither list holds the race.
    /// </summary>
    public bool superDog;

    void Start()
    {
        if (race == DogRace.none) return;

        if (DogListPassive.instance.GetDog(race) != null)
        {
            passiveDog = true;
            if (DogEquipHandler.instance != null)
            {
                DogEquipHandler.instance.SetPassive(race, 0);
            }
        }
        else if (DogListSuper.instance.GetDog(race) != null)
        {
            superDog = true;
            if (DogEquipHandler.instance != null)
            {
                DogEquipHandler.instance.SetSuper(race);
            }
        }
        if (MultiplayerController.instance != null)
        {
            for (int i = 0; i < MultiplayerController.instance.players.Count; i++)
            {
                DogPassiveHandler hand2 = MultiplayerController.instance.players[i].GetComponent<DogPassiveHandler>();

                if (hand2 != null)
                {
                    if (passiveDog)
                    {
                        // These coroutines run on this object, so disabling or destroying it stops
                        // them.
                        StartCoroutine(hand2.InsertPassiveSkill(race));
                    }
                    if (superDog)
                    {
                        StartCoroutine(hand2.InsertSuperSkill(race));
                    }
                }
            }
        }
        else
        {
            DogPassiveHandler hand = Player.instance.GetComponent<DogPassiveHandler>();
            if (hand != null)
            {
                if (passiveDog)
                {
                    StartCoroutine(hand.InsertPassiveSkill(race));
                }
                if (superDog)
                {
                    StartCoroutine(hand.InsertSuperSkill(race));
                }
            }
        }

        UIHUDDogSkills.instance.SetupDogs();
    }
}
