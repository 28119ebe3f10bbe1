/*
 * Each time this object is enabled, shows one randomly chosen object from a list, hides the rest,
 * and then deactivates itself. With noRepeats, chosen objects move to a bank until the list runs
 * out, and then the bank refills the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnEnableActivateRandom: MonoBehaviour
{
    public List<GameObject> randomObjects;
    public bool noRepeats = true;

    List<GameObject> bank;

    void Awake() 
    {
        bank = new List<GameObject>();    
    }

    void OnEnable()
    {
        for (int i = 0; i < randomObjects.Count; i++)
        {
            randomObjects[i].SetActive(false);
        }

        for (int i = 0; i < bank.Count; i++)
        {
            bank[i].SetActive(false);
        }

        // Example with three objects: three enables use up all three, and the fourth moves them
        // back before picking.
        if(noRepeats && randomObjects.Count == 0 && bank.Count > 0)
        {
            for (int i = 0; i < bank.Count; i++)
            {
                randomObjects.Add(bank[i]);
            }
            bank.Clear();
        }

        if(randomObjects.Count == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        // The integer overload of Random.Range excludes the upper bound, so the index is always a
        // valid position.
        int index = Random.Range(0, randomObjects.Count);

        randomObjects[index].SetActive(true);

        if(noRepeats)
        {
            bank.Add(randomObjects[index]);
            randomObjects.RemoveAt(index);
        }

        gameObject.SetActive(false);
    }
}
