/*
 * Holds the game's objectives and the progress they depend on, and forwards additions, completions
 * and removals to ObjectiveUI.instance when one exists. Objectives are matched by id, and
 * CompleteObjective marks the first match done and toggles its linked objects. Built towers and
 * signature attack ids are kept as plain lists that objective watchers query and, for signature
 * attacks, clear.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveSystem : MonoBehaviour
{
    public static ObjectiveSystem instance;

    public List<Objective> objectives;
    public List<TowerDefTowerDatabase.Towers> towersBuilt;
    public List<string> signatureAttacks;
    private void Awake()
    {
        instance = this;
        objectives = new List<Objective>();
        towersBuilt = new List<TowerDefTowerDatabase.Towers>();
    }


    /// <summary>
    /// No duplicate check is made here, so repeated adds of one id leave several entries.
    /// CompleteObjective and RemoveObjective only touch the first of them.
    /// </summary>
    public void AddObjective(Objective objective)
    {
        objectives.Add(objective);
        if(ObjectiveUI.instance != null)
        {
            ObjectiveUI.instance.AddObjective(objective);
        }
        
    }

    public void CompleteObjective(string id)
    {
        int index = -1;
        for(int i = 0; i < objectives.Count; ++i)
        {
            if(objectives[i].id == id)
            {
                objectives[i].completed = true;
                index = i;
                // Null slots in either array are skipped rather than throwing.
                for(int o = 0; o < objectives[i].objectsToActivateOnFinish.Length; ++o)
                {
                    if(objectives[i].objectsToActivateOnFinish[o] != null)
                    {
                        objectives[i].objectsToActivateOnFinish[o].SetActive(true);
                    }
                }

                for (int o = 0; o < objectives[i].objectsToDeactivateOnFinish.Length; ++o)
                {
                    if (objectives[i].objectsToDeactivateOnFinish[o] != null)
                    {
                        objectives[i].objectsToDeactivateOnFinish[o].SetActive(false);
                    }
                }
                break;
            }
        }
        // An unknown id changes nothing and is not passed to the UI.
        if(index != -1)
        {
            if (ObjectiveUI.instance != null)
            {
                ObjectiveUI.instance.CompleteObjective(objectives[index].id);
            }
        }
    }

    public bool CheckObjectiveComplete(string id)
    {
        bool b = false;
        // True if any entry with this id is completed, so an incomplete duplicate earlier in the
        // list does not hide a completed one.
        for (int i = 0; i < objectives.Count; ++i)
        {
            if (objectives[i].id == id)
            {
                if (objectives[i].completed)
                {
                   b = true;
                   break;
                }
            }
        }
        return b;
    }

    public void RemoveObjective(string id)
    {
        int index = -1;
        for (int i = 0; i < objectives.Count; ++i)
        {
            if (objectives[i].id == id)
            {
                {
                    objectives.RemoveAt(i);
                    index = i;
                    break;
                }
            }
        }
        if (index != -1)
        {
            if (ObjectiveUI.instance != null)
            {
                ObjectiveUI.instance.RemoveObjective(id);
            }
        }
    }

    public void AddConstructedTower(TowerDefTowerDatabase.Towers tower)
    {
        towersBuilt.Add(tower);
    }

    public void AddSignatureAttack(string signature)
    {
        signatureAttacks.Add(signature);
    }

    public void ClearSignatureAttacks()
    {
        signatureAttacks.Clear();
    }

    public bool CheckBuiltTowers(TowerDefTowerDatabase.Towers tower, int amount = 1)
    {
        bool b = false;

        int q = 0;
        // Counts repeats, and an amount of zero or less is always met. For example, towersBuilt
        // [A, B, A] with amount 2 for A gives q = 2 and returns true.
        for(int i = 0; i < towersBuilt.Count; ++i)
        {
            if(towersBuilt[i] == tower)
            {
                q++;
            }
        }

        if(q >= amount)
        {
            b = true;
        }

        return b;
    }

    public bool CheckSignatureAttacks(string signature)
    {
        bool b = false;

        // Returns true on the first exact string match; nothing is removed until
        // ClearSignatureAttacks runs.
        for(int i = 0; i < signatureAttacks.Count; ++i)
        {
            if(signatureAttacks[i] == signature)
            {
                b = true;
                break;
            }
        }

        return b;
    }
}
