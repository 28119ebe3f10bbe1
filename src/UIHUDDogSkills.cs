/*
 * Singleton HUD that shows the equipped dogs as preview buttons and locks or unlocks them. When a
 * DogEquipHandler exists, SetupDogs copies its passive list and super dog and creates extra slot
 * buttons as needed. It puts TJuan in the first slot, the passives in the following slots and the
 * super in its own slot, and records each placed dog in a race-to-button map. DisableSlot,
 * EnableSlot and CheckTurredDogPrices look dogs up in that map, and the price check compares each
 * dog's price against the current scrap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHUDDogSkills : MonoBehaviour
{
    public static UIHUDDogSkills instance;

    [Header("Assigned in editor")]
    public GameObject dogsContainer;
    public GameObject superContainer;
    public GameObject nameTag;

    public UI_preview_dogButton skillSlotPrefab;

    /// <summary>
    /// Index 0 is reserved for TJuan, and passive i goes to index i + 1.
    /// </summary>
    public List<UI_preview_dogButton> skillSlots;
    public UI_preview_dogButton superSlot;

    [Space(10f)]

    public Sprite img_filled;
    public Sprite img_empty;
    public Sprite img_nothing;

    [Header("Assigned by code")]
    public List<DogRace> passives = new List<DogRace>();
    public DogRace super;

    /// <summary>
    /// Only races other than none are added, so empty slots are never looked up. A race appearing
    /// twice among TJuan, the passives and the super makes Dictionary.Add throw.
    /// </summary>
    private Dictionary<DogRace, UI_preview_dogButton> slots;
    public Dictionary<DogRace, int> prices;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        SetupDogs();
    }

    public void SetupDogs()
    {
        slots = new Dictionary<DogRace, UI_preview_dogButton>();
        // Each call replaces both maps, dropping any prices added before.
        prices = new Dictionary<DogRace, int>();

        if (DogEquipHandler.instance != null)
        {
            passives.Clear();
            for (int i = 0; i < DogEquipHandler.instance.passives.Count; i++)
            {
                passives.Add(DogEquipHandler.instance.passives[i]);
            }
            super = DogEquipHandler.instance.super;
        }

        // With a DogEquipHandler, it adds slots up to availableSlots plus one for the fixed first
        // dog.
        if (DogEquipHandler.instance != null && DogEquipHandler.instance.availableSlots + 1 > skillSlots.Count)
        {
            // Example: two existing slots and availableSlots 3 create slots at indices 2 and 3,
            // giving four. localScale is reset to one after parenting because SetParent keeps the
            // world scale.
            for (int i = skillSlots.Count; i < (DogEquipHandler.instance.availableSlots + 1); i++)
            {
                UI_preview_dogButton newSlot = Instantiate(skillSlotPrefab);
                newSlot.transform.SetParent(dogsContainer.transform);
                newSlot.transform.localScale = Vector3.one;
                skillSlots.Add(newSlot);
            }
        }

        skillSlots[0].SetAssignedDog(DogRace.TJuan, 0);
        slots.Add(DogRace.TJuan, skillSlots[0]);

        // skillSlots must hold at least passives.Count + 1 entries. A none race still occupies a
        // slot, shown as none, but is left out of the map.
        for (int i = 0; i < passives.Count; i++)
        {
            skillSlots[i + 1].SetAssignedDog(passives[i], 0);

            if (passives[i] != DogRace.none)
            {
                slots.Add(passives[i], skillSlots[i + 1]);
            }
        }

        if (super != DogRace.none)
        {
            superSlot.SetAssignedDog(super, 0);
            superContainer.gameObject.SetActive(true);
            slots.Add(super, superSlot);
        }
        else
        {
            superSlot.SetAssignedDog(DogRace.none, 0);
            superContainer.gameObject.SetActive(false);
        }
    }

    public void DisableSlot(DogRace race)
    {
        if (race == DogRace.none)
        {
            return;
        }

        // slots is null until SetupDogs has run, so calls made before Start are ignored here.
        if(slots == null)
        {
            return;
        }

        if (slots.ContainsKey(race))
        {
            slots[race].SetLocked();
        }
    }

    public void EnableSlot(DogRace race)
    {
        if (race == DogRace.none)
        {
            return;
        }

        if (slots.ContainsKey(race))
        {
            slots[race].SetUnlocked();
        }
    }

    /// <summary>
    /// Example: price 50 with scrap 40 locks that dog's button, and scrap 50 unlocks it. Only races
    /// in raceOrder that have a price are checked, and each must also be in slots. Nothing is
    /// checked when either tower-defense instance is missing or restrictedToNone is set.
    /// </summary>
    public void CheckTurredDogPrices(int scrap)
    {
        if(TowerDefRestrictions.instance != null && TowerDefRadialOrder.instance != null)
        {
            if(prices != null && !TowerDefRestrictions.instance.restrictedToNone)
            {
                for (int i = 0; i < TowerDefRadialOrder.instance.raceOrder.Length; i++)
                {
                    if(TowerDefRadialOrder.instance.raceOrder[i] != DogRace.none && prices.ContainsKey(TowerDefRadialOrder.instance.raceOrder[i]))
                    {
                        if (prices[TowerDefRadialOrder.instance.raceOrder[i]] > scrap)
                        {
                            slots[TowerDefRadialOrder.instance.raceOrder[i]].SetLocked();
                        }
                        else
                        {
                            slots[TowerDefRadialOrder.instance.raceOrder[i]].SetUnlocked();
                        }
                    }
                }
            }
        }
    }
}
