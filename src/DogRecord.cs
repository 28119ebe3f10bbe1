/*
 * Holds one dog's inspector setup; the dog lists find a record by its race, and DogDataSave reads
 * its breed name when a dog has no saved name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// One dog of DogListPassive, DogListSuper or DogListActive. Texts are TextDatabase IDs.
/// </summary>
[System.Serializable]
public class DogRecord
{
    [Header("Dog")]
    public DogRace dogRace;
    public DogCategory category;
    public DogSize size;
    public Perk perk;
    [Tooltip("Always unlocked: shown by its own name and at full level, without save data")]
    public bool alwaysUnlock;
    [Tooltip("The tower this dog unlocks, none for dogs without one")]
    public TowerDefTowerDatabase.Towers towerUnlock;

    [Header("Texts")]
    public string dogName;
    /// <summary>
    /// DogDataSave.GetBreedName reads this from the passive list first, then the super list, and
    /// falls back to the enum name.
    /// </summary>
    public string dogRaceName;
    [TextArea]
    public string dogDescription;
    [TextArea]
    public string flavorText;
    [Tooltip("Bark sound, played through SoundEffectsHandler")]
    public string dogBark;

    [Header("Actors and UI prefabs")]
    public AssetReference dogActorAdress;
    public AssetReference dogRescueActor;
    public AssetReference UIAnimationsAddress;
    public UIHUDDogSkillStatus uiSkillStatus;

    [Header("Images")]
    public Sprite img_dogIcon;
    public Sprite img_dialogue;
    public Sprite img_newDog;
    public Sprite img_winDog;
    public Sprite img_trappedDog;
    public Sprite img_dogOverworldRescue;
    public Sprite img_skillSplash;
    public Color color_skillBackground;
    [Tooltip("One per skill level")]
    public List<Sprite> img_skill_preview;
    [Tooltip("One per skill level")]
    public List<Sprite> img_skill_mugshot;

    /// <summary>
    /// The dog's id in log lines; dogs are identified by their race.
    /// </summary>
    public DogRace dogId
    {
        // Same value as dogRace, so the logged id matches the lookup key.
        get { return dogRace; }
    }
}
