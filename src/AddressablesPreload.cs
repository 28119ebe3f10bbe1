/*
 * Starts an asynchronous GameObject load for every AssetReference in addresses and counts the
 * completions in addressLoaded. A coroutine polls that count every half second of real time and
 * destroys this object, which survives scene loads, once every load has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AddressablesPreload : MonoBehaviour
{
    public AssetReference[] addresses;
    List<bool> addressLoaded;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        addressLoaded = new List<bool>();
        for (int i = 0; i < addresses.Length; i++)
        {
            Addressables.LoadAssetAsync<GameObject>(addresses[i]).Completed += OnLoadComplete;
        }
        StartCoroutine(WaitAllAddressesLoaded());
    }

    void OnLoadComplete(AsyncOperationHandle<GameObject> obj)
    {
        addressLoaded.Add(true);
    }

    IEnumerator WaitAllAddressesLoaded()
    {
        // The count only grows, so the loop ends when completions equal the array length; an empty
        // array ends it at once and destroys the object during Start.
        while (addressLoaded.Count < addresses.Length)
        {
            yield return new WaitForSecondsRealtime(0.5f);
        }
        Destroy(gameObject);
    }
}
