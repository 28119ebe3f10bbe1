/*
 * Reuses instances of one template object. GetAvailableObject hands back an inactive pooled
 * instance, or instantiates and records a new one when none is free.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectPool : MonoBehaviour
{
    public GameObject parentObject;
    public List<GameObject> pool;

    public void SetObject(GameObject obj)
    {
        parentObject = obj;
        pool = new List<GameObject>();
    }

    public GameObject GetAvailableObject()
    {
        GameObject gameObject = null;
        // Walks backward so RemoveAt does not skip an entry. Destroyed objects compare equal to
        // null in Unity and are dropped.
        for(int i = pool.Count - 1; i >= 0; --i)
        {
            if(pool[i] == null)
            {
                pool.RemoveAt(i);
            }

            else if(!pool[i].activeInHierarchy)
            {
                gameObject = pool[i];
                break;

            }
        }

        if(gameObject == null)
        {
            gameObject = CreateObject();
            if(gameObject == null)
            {
                // Null when no template has been set through SetObject.
                return null;
            }
            pool.Add(gameObject);
        }

        return gameObject;
    }

    public GameObject CreateObject()
    {
        if(parentObject == null)
        {
            return null;
        }
        return GameObject.Instantiate(parentObject);
    }
}
