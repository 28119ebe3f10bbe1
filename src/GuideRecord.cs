using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// One guide of GuidesDatabase, found by guideId. Texts are TextDatabase IDs. The arrays hold one
/// entry per page of the guide; for a page, ModalTutorial shows the prefab when there is one, else
/// the addressable image.
/// </summary>
[System.Serializable]
public class GuideRecord
{
    public string guideId;
    public string name;
    [TextArea]
    public string description;
    [Tooltip("Doggopedia: listed once this level is completed")]
    public GameWorlds world;
    public GameLevels level;

    [Header("Pages")]
    public AssetReference[] guidesImageAddress;
    public GameObject[] guidesObjects;
    public Sprite[] guidesIcons;
    [Tooltip("Keyboard variant of each page")]
    public GameObject[] keyboardGuides;
}
