using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one ObjectPool per attack prefab, with the prefab itself as the key.
/// </summary>
public class AttacksPool : MonoBehaviour
{
    public static AttacksPool instance;

    public Transform attacksContainer;

    //attack identifiers are the same as the prefab of the attack, used as keys so we can fetch prefabs already in use
    private Dictionary<GameObject, ObjectPool>  attacksPool;
    private List<GameObject> identifiers;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        attacksPool = new Dictionary<GameObject, ObjectPool>();
        identifiers = new List<GameObject>();
    }

    void Update()
    {
        // Each frame it drops destroyed instances from the pools and moves inactive instances back
        // under attacksContainer.
        for(int index = 0; index < identifiers.Count; index++)
        {
            for(int innerIndex = attacksPool[identifiers[index]].pool.Count - 1; innerIndex >= 0; innerIndex--)
            {
                if (attacksPool[identifiers[index]].pool[innerIndex] == null)
                {
                    attacksPool[identifiers[index]].pool.RemoveAt(innerIndex);
                }
                else if (attacksPool[identifiers[index]].pool[innerIndex].activeInHierarchy == false
                    && attacksPool[identifiers[index]].pool[innerIndex].transform.parent != attacksContainer)
                {
                    attacksPool[identifiers[index]].pool[innerIndex].transform.SetParent(attacksContainer);
                }
            }
        }
    }

    //new objects yes, but transform of the parent is set to the class's transform so it doesn't get destroyed in result to cleansing
    public GameObject GetAttack(GameObject identifier)
    {
        GameObject temp = null;
        if (attacksPool.ContainsKey(identifier))
        {
            temp = attacksPool[identifier].GetAvailableObject();
        }

        // The pool is created on the first request for a prefab, and also when an existing pool
        // returns null; a second pool for the same key makes Add throw, and CreateNewPool catches
        // that and returns null.
        if (temp == null) temp = CreateNewPool(identifier);

        // When creation failed, temp is null and this line throws.
        temp.transform.localScale = Vector3.one;

        try
        {
            // Live attacks sit under this object; Update moves them back once they are inactive.
            temp.transform.SetParent(transform);
        } catch(System.Exception e)
        {

        }

        return temp;
    }

    private GameObject CreateNewPool(GameObject identifier)
    {
        GameObject temp = null;
        try
        {
            ObjectPool pool = gameObject.AddComponent<ObjectPool>();
            pool.SetObject(identifier);
            temp = pool.GetAvailableObject();
            attacksPool.Add(identifier, pool);
            identifiers.Add(identifier);
        } catch(System.Exception e)
        {

        }
        return temp;
    }
}
