/*
 * Fills a spawned marker with a dog's overworld rescue image, looked up first in the passive dog
 * list and then in the super list. It also swaps the ring sprite and shows or hides the rescued
 * tag according to the rescued flag.
 */
using UnityEngine;

public class OverworldDogsContainer : MonoBehaviour
{
    public SpriteRenderer ringContainer;
    public SpriteRenderer dogSprite;
    public GameObject rescuedTagContainer;
    public Sprite notRescuedSprite;
    public Sprite rescuedSprite;

    public void SetDog(DogRace race, bool rescued)
    {
        DogRecord dog = DogListPassive.instance.GetDog(race);
        if (dog == null)
        {
            dog = DogListSuper.instance.GetDog(race);
        }
        dogSprite.sprite = dog.img_dogOverworldRescue;

        if (rescued)
        {
            ringContainer.sprite = rescuedSprite;
            rescuedTagContainer.SetActive(true);
        }
        else
        {
            ringContainer.sprite = notRescuedSprite;
            rescuedTagContainer.SetActive(false);
        }
    }
}
