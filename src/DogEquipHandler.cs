/*
 * Keeps the dog build across scenes as a single instance: a list of passive slots holding races, a
 * set of hidden passives and one super. SetPassive keeps the tower defence radial menu in step by
 * adding or removing the tower a dog unlocks. Quest passives overwrite the first slots until
 * ReturnOldPassives puts the backed-up ones back. RegisterUsedDogs counts uses and hands dogs that
 * just reached the sticker count to StickerFollower.
 */
using System.Collections.Generic;
using UnityEngine;

public class DogEquipHandler : MonoBehaviour
{
    public static DogEquipHandler instance;

    [Header("Passives")]
    public int starterSlots = 4;
    public int availableSlots = 4;
    public List<DogRace> passives;
    public List<DogRace> hiddenPassives;
    /// <summary>
    /// Backup of the slots that SetQuestPassives overwrote; tempPassivesSet tells ReturnOldPassives
    /// whether there is anything to restore.
    /// </summary>
    private bool tempPassivesSet;
    private DogRace[] passivesTemp;

    [Header("Super")]
    public bool superAvailable;
    public DogRace super;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        // An empty inspector list becomes starterSlots empty slots, which also registers the TJuan
        // hidden passive.
        if (passives.Count == 0)
            SetPassiveSlots(starterSlots);
    }

    /// <summary>
    /// Leaves availableSlots, hiddenPassives and any added towers as they are.
    /// </summary>
    public void ResetEquips()
    {
        passives = new List<DogRace>();
        for (int i = 0; i < starterSlots; i++)
        {
            passives.Add(DogRace.none);
        }
        super = DogRace.none;
    }
    /// <summary>
    /// Replaces the whole list, so every equipped passive is dropped without its tower being
    /// removed.
    /// </summary>
    public void SetPassiveSlots(int slots)
    {
        availableSlots = slots;
        passives = new List<DogRace>();
        for (int i = 0; i < availableSlots; i++)
        {
            passives.Add(DogRace.none);
        }
        SetHiddenPassive(DogRace.TJuan);
    }
    public void IncresePassiveSlots(int extraSlots)
    {
        availableSlots += extraSlots;
        for (int i = 0; i < extraSlots; i++)
        {
            passives.Add(DogRace.none);
        }
    }
    public void SetPassive(DogRace passive, int index)
    {
        // A swap writes both slots in turn, so a dog still held in, or coming from, another
        // slot keeps its tower.
        DogRace old = passives[index];
        // Swap example with passives [A, B]: SetPassive(B, 0) keeps A's tower because B is already
        // listed, and adds B's tower. SetPassive(A, 1) then finds B in both slots and keeps its
        // tower too, ending with [B, A].
        if (old != DogRace.none && old != passive && passives.IndexOf(old) == passives.LastIndexOf(old) && (passive == DogRace.none || !passives.Contains(passive)))
        {
            DogRecord rec = DogListPassive.instance.GetDog(old);
            if (rec.towerUnlock != TowerDefTowerDatabase.Towers.none)
            {
                TowerDefRadialOrder.instance.RemoveTower(rec.towerUnlock);
            }
        }
        if (passive != DogRace.none)
        {
            DogRecord rec = DogListPassive.instance.GetDog(passive);
            if (rec.towerUnlock != TowerDefTowerDatabase.Towers.none)
            {
                TowerDefRadialOrder.instance.AddTower(rec.towerUnlock, passive);
            }
        }
        passives[index] = passive;
    }
    public void SetHiddenPassive(DogRace passive)
    {
        if (!hiddenPassives.Contains(passive))
        {
            hiddenPassives.Add(passive);
        }
    }
    public void SetQuestPassives(GameWorlds world, GameLevels level)
    {
        if (WorldDatabase.instance == null) return;

        QuestRecord quest =  WorldDatabase.instance.GetQuestRecord(world, level);
        if (DogOrder.instance.randomized)
        {
            SetQuestPassives(quest.randomizedConditions);
        }
        else
            SetQuestPassives(quest.conditions);
    }
    /// <summary>
    /// Overwrites the first questPassives.Length slots after copying them aside, so passives needs
    /// at least that many entries; towers are not updated. Call ReturnOldPassives before the next
    /// call, because each call overwrites the backup.
    /// </summary>
    public void SetQuestPassives(DogRace[] questPassives)
    {
        passivesTemp = new DogRace[questPassives.Length];
        for (int i = 0; i < questPassives.Length; i++)
        {
            passivesTemp[i] = passives[i];
        }

        for (int i = 0; i < questPassives.Length; i++)
        {
            passives[i] = questPassives[i];
        }
        tempPassivesSet = true;
    }
    public void ReturnOldPassives()
    {
        if (!tempPassivesSet) return;

        tempPassivesSet = false;
        for (int i = 0; i < passivesTemp.Length; i++)
        {
            passives[i] = passivesTemp[i];
        }
    }


    public void SaveDogData()
    {
        if (GameSaveDataController.instance != null)
        {
            GameSaveDataController.instance.SaveDogSlots(availableSlots);
            GameSaveDataController.instance.SaveDogBuild(passives);
            GameSaveDataController.instance.SaveDogSuper(super);
        }
    }
    /// <summary>
    /// False when nothing is saved. Otherwise compares slot by slot over the saved length, then the
    /// super. For example, saved [A, B] matches current [A, B, C] when the supers match, while
    /// current [A] does not.
    /// </summary>
    public bool CompareSavedDogBuild()
    {
        bool isEqual = true;
        List<DogRace> savedPassives = GameSaveDataController.instance.gameSaveData.dogsData.passiveBuild;
        if (savedPassives.Count == 0) return false;

        for (int i = 0; i < savedPassives.Count; i++)
        {
            if (i >= passives.Count || passives[i] != savedPassives[i])
            {
                isEqual = false;
                break;
            }
        }
        if (isEqual)
        {
            if (super != GameSaveDataController.instance.gameSaveData.dogsData.super)
            {
                isEqual = false;
            }
        }
        return isEqual;
    }

    /// <summary>
    /// First slot holding the race, or -1 if none holds it; passing DogRace.none returns the first
    /// empty slot.
    /// </summary>
    public int CheckEquippedPassives(DogRace passive)
    {
        int index = -1;
        for (int i = 0; i < passives.Count; i++)
        {
            if (passives[i] == passive)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    public DogRace GetPassive(int index)
    {
        return passives[index];
    }
    public void SetSuper(DogRace super)
    {
        this.super = super;
    }
    public DogRace GetSuper()
    {
        return super;
    }

    /// <summary>
    /// A race joins the sticker list only when its use count equals Global.stickersTeamupCount
    /// exactly, that is, on the use that brings it to that count.
    /// </summary>
    public void RegisterUsedDogs()
    {
        List<DogRace> unlockedRaces = new List<DogRace>();
        for (int i = 0; i < passives.Count; i++)
        {
            if (passives[i] != DogRace.none)
            {
                DogDataSave.instance.SetDogUsed(passives[i]);
            }
            if(DogDataSave.instance.GetDogUses(passives[i]) == Global.stickersTeamupCount)
            {
                unlockedRaces.Add(passives[i]);
            }
        }
        if(super != DogRace.none)
        {
            DogDataSave.instance.SetDogUsed(super);
            if (DogDataSave.instance.GetDogUses(super) == Global.stickersTeamupCount)
            {
                unlockedRaces.Add(super);
            }
        }
        if(unlockedRaces.Count > 0)
        {
            StickerFollower.instance.NewStickers(unlockedRaces);
        }
    }
}
