/*
 * Plays the reveal of every queued new sticker in order when the scene starts, then destroys both
 * the queue and itself. If no queue exists, it removes itself at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class NewStickerCheck : MonoBehaviour
{
    public static NewStickerCheck instance;
    float delay = 0.5f;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (NewStickerQueue.instance != null)
        {
            StartCoroutine(QueueNewStickers());
        }
        else
        {
            Destroy(gameObject);
        }
    }

    IEnumerator QueueNewStickers()
    {

        // Uses real time, so the wait is not affected by the time scale.
        yield return new WaitForSecondsRealtime(0.5f);

        while (!NewStickerQueue.instance.queueFinished)
        {
            var race = NewStickerQueue.instance.GetNextInQueue();
            CollectionsHandler.instance.RevealNewSticker(race);
            // Each reveal must finish before the next race is taken from the queue.
            while (CollectionsHandler.instance.showingNewSticker)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        Destroy(NewStickerQueue.instance.gameObject);
        Destroy(gameObject);
    }
}
