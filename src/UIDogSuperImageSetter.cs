/*
 * On Start, shows the equipped super dog's skill splash and background colour. It looks the dog up
 * in DogListSuper using the race that DogEquipHandler reports.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDogSuperImageSetter : MonoBehaviour
{
    public Image img_dogImg;
    public Image img_bg;

    private void Start()
    {
        if (img_dogImg == null)
        {
            // Falls back to an Image on this object when none is assigned.
            img_dogImg = GetComponent<Image>();
        }

        DogRecord record = DogListSuper.instance.GetDog(DogEquipHandler.instance.GetSuper());

        img_dogImg.sprite = record.img_skillSplash;
        img_bg.color = record.color_skillBackground;
    }
}
