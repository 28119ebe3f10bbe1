/*
 * Plays a dog's bark as a 2D sound each time this object is enabled. It reads the race from the
 * DogActor on the same GameObject and looks up the bark in the passive dog list, then in the super
 * dog list.
 */
using UnityEngine;

public class BarkOnEnable : MonoBehaviour
{
    private DogActor dogActor;

    private string dogBark;

    void OnEnable()
    {
        dogActor = GetComponent<DogActor>();
        if (dogActor == null)
        {
            return;
        }
        // Setup Dog bark
        DogRecord record = null;
        // The super list is only consulted when the passive list exists and has no record for the
        // race.
        if (DogListPassive.instance != null)
        {
            record = DogListPassive.instance.GetDog(dogActor.race);
            if (record == null)
            {
                record = DogListSuper.instance.GetDog(dogActor.race);
            }
        }

        if (record != null)
        {
            dogBark = record.dogBark;
        }

        // dogBark keeps the value from an earlier enable when no record is found this time.
        if (!string.IsNullOrEmpty(dogBark))
        {
            if (SoundEffectsHandler.instance != null)
            {
                SoundEffectsHandler.instance.Play2DSfx(dogBark);
            }
        }
    }
}
