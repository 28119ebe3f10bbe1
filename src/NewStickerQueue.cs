/*
 * Holds races whose stickers were earned and hands them out one at a time. The object survives
 * scene loads until NewStickerCheck destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewStickerQueue : MonoBehaviour
{
    public static NewStickerQueue instance;
    public List<DogRace> newStickers;
    public int index;

    public bool queueFinished;


    void Awake()
    {
        instance = this;
        newStickers = new List<DogRace>();
        DontDestroyOnLoad(gameObject);
    }

    public void AddSticker(DogRace race)
    {
        newStickers.Add(race);
    }

    public DogRace GetNextInQueue()
    {
        var sticker = newStickers[index];
        index++;
        // With two stickers, the first call returns entry 0. The second returns entry 1 and sets
        // queueFinished, because index reaches 2.
        if (index >= newStickers.Count)
        {
            queueFinished = true;
        }
        return sticker;
    }
}
