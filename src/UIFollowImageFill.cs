/*
 * Each frame, copies the fill amount of imageToFollow onto myImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFollowImageFill : MonoBehaviour
{
    public Image myImage;
    public Image imageToFollow;
    private void Update()
    {
        myImage.fillAmount = imageToFollow.fillAmount;
    }
}
