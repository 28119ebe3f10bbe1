/*
 * Marks a character thumbnail as new by tinting its preview image and showing the newPreview
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacterThumbnailPreview : MonoBehaviour
{
    public Image img_preview;
    public Color color_new;

    public GameObject newPreview;

    public void SetAsNew()
    {
        img_preview.color = color_new;
        newPreview.SetActive(true);
    }
}
