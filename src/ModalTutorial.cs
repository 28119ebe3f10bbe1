/*
 * Fills the tutorial modal when this component is enabled. It pauses real time and has
 * ModalHandler create the window. It then copies the guide record's title and text into the
 * window, and the visuals for step tutorialIndex. A prefab is preferred for that step, and only
 * when no prefab exists is the sprite loaded through Addressables and handed over by OnGuideImage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class ModalTutorial : MonoBehaviour
{

    public string tutorialId;
    public int tutorialIndex;
    public string confirmButtonText;

    private void OnEnable()
    {
        GeneralGameController.instance.RealTimePause(true);

        ModalHandler.instance.CreateTutorial();

        // With a blank id or no database, the window still gets its confirm button but no title,
        // message or visuals.
        if (!string.IsNullOrWhiteSpace(tutorialId) && GuidesDatabase.instance != null)
        {
            GuideRecord record = GuidesDatabase.instance.GetGuideRecord(tutorialId);

            ModalHandler.instance.SetTitle(record.name);
            ModalHandler.instance.SetSecondTitle(record.name);
            ModalHandler.instance.SetMessage(record.description);

            // Each array is bounds-checked on its own, so index 2 with two prefabs and three image
            // addresses falls through to the image.
            if (record.guidesObjects != null && record.guidesObjects.Length > tutorialIndex)
            {
                ModalHandler.instance.SetGameObject(record.guidesObjects[tutorialIndex]);
            }
            else if (record.guidesImageAddress != null && record.guidesImageAddress.Length > tutorialIndex)
            {
                // The load is asynchronous, so the sprite arrives in a later frame, after the
                // button setup below has run.
                Addressables.LoadAssetAsync<Sprite>(record.guidesImageAddress[tutorialIndex]).Completed += OnGuideImage;
            }

            if (record.guidesIcons != null && record.guidesIcons.Length > tutorialIndex)
            {
                ModalHandler.instance.SetIcon(record.guidesIcons[tutorialIndex]);
            }

            if (ButtonGraphicDatabase.instance.keyboardAvailable && record.keyboardGuides != null && record.keyboardGuides.Length > tutorialIndex)
            {
                ModalHandler.instance.SetKeyboardVariance(record.keyboardGuides[tutorialIndex]);
            }
        }

        ModalHandler.instance.SetOption1Text(TextDatabase.GetText(confirmButtonText));
        ModalHandler.instance.SetButtonCount(1);
    }

    private void OnGuideImage(AsyncOperationHandle<Sprite> handle)
    {
        // A failed load leaves the window without an image.
        if (handle.Status == AsyncOperationStatus.Succeeded)
        {
            Sprite image = handle.Result;
            ModalHandler.instance.SetImage(image);
        }
    }

    private void Confirm()
    {
        GeneralGameController.instance.RealTimePause(false);
    }

}
