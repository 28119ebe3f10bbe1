/*
 * One passive-skill slot in a dog loadout display. Setup shows the dog's icon on a filled
 * background, or the empty background with the placeholder sprite for DogRace.none, and returns
 * which it did. ActivateEffect and DeactivateEffect swap which of two TimedScale components is
 * enabled. activePassive guards them, so repeated calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDogSkillSlot : MonoBehaviour
{
    public Image img_passive;
    public Image img_background;

    public Sprite img_filled;
    public Sprite img_empty;
    public Sprite img_nothing;

    public TimedScale img_passivesActive;
    public TimedScale img_passivesDeactive;

    public bool activePassive;

    public float activePassiveTimeCounter;

    private float minActiveTime = 0.5f;

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    //Returns if slot was filled
    public bool Setup(DogRace race)
    {
        bool filled = false;
        
        if(race != DogRace.none)
        {
            // Only the passive list is searched, so the race must be a passive dog.
            img_passive.sprite = DogListPassive.instance.GetDog(race).img_dogIcon;
            img_background.sprite = img_filled;
            filled = true;
        }
        else
        {
            img_background.sprite = img_empty;
            img_passive.sprite = img_nothing;
        }

        return filled;
    }

    public void ActivateEffect()
    {
        if (!activePassive)
        {
            img_passivesActive.enabled = true;
            img_passivesDeactive.enabled = false;
            activePassive = true;

            // activePassiveTimeCounter starts at minActiveTime (0.5) on each activation.
            activePassiveTimeCounter = minActiveTime;
        }
    }

    public void DeactivateEffect()
    {
        if (activePassive)
        {
            activePassive = false;
            img_passivesActive.enabled = false;
            img_passivesDeactive.enabled = true;
        }
    }
}
