/*
 * Keeps one persistent object that, when given a list of newly earned races, creates a fresh
 * sticker queue holding them. Any second copy destroys itself in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StickerFollower : MonoBehaviour
{
    public static StickerFollower instance;
    public NewStickerQueue newStickerPrefab;

    void Start()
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
    }

    public void NewStickers(List<DogRace> races)
    {
        // The queue's Awake, which Unity runs when an active prefab is instantiated, registers it
        // as NewStickerQueue.instance and creates the list that AddSticker fills.
        var queue = Instantiate(newStickerPrefab);
        for (int i = 0; i < races.Count; i++)
        {
             queue.AddSticker(races[i]);
        }
    }
}
