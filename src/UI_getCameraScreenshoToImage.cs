/*
 * Wraps the screenshot texture in a new full-size, center-pivot sprite each time this object is
 * enabled and shows it in the Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_getCameraScreenshoToImage : MonoBehaviour
{
    public Image image;
    public ScreenshotMainCamera screenshotTaker;
    private void OnEnable()
    {
        var sp = Sprite.Create(screenshotTaker.screenShot, new Rect(0, 0, screenshotTaker.screenShot.width, screenshotTaker.screenShot.height), new Vector2(0.5f, 0.5f), 100.0f);
        image.sprite = sp;
    }
}
