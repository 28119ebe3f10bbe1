using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// Scene singleton holding the guides (tutorials) as the inspector fills "guides". No caller tests
/// the result for null, so an id no record holds gives an empty guide: no name, text or pictures,
/// as ModalTutorial shows for a blank id.
/// </summary>
public class GuidesDatabase : MonoBehaviour
{
    public static GuidesDatabase instance;

    public List<GuideRecord> guides;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    public GuideRecord GetGuideRecord(string guideId)
    {
        for (int i = 0; i < guides.Count; i++)
        {
            if (guides[i].guideId == guideId)
            {
                return guides[i];
            }
        }
        GuideRecord empty = new GuideRecord();
        empty.guideId = guideId;
        empty.name = "";
        empty.description = "";
        empty.guidesImageAddress = new AssetReference[0];
        empty.guidesObjects = new GameObject[0];
        empty.guidesIcons = new Sprite[0];
        empty.keyboardGuides = new GameObject[0];
        return empty;
    }
}
