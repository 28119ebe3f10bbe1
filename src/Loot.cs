/*
 * A pickup that credits scrap, treats, generic items or quest items when collected. It becomes
 * collectable after minTimeToPick seconds and, when timeForPickup is positive, despawns after that
 * many seconds, blinking its visual near the end. A touch that comes too early is queued when
 * canBeQueuedToPickUp allows. DealWithLoot starts one coroutine per enabled type flag; each waits
 * out the game pause at some point, shows UI feedback, then deactivates or destroys the object.
 * OnEnable and OnDisable reset the counters so pooled instances start fresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loot : MonoBehaviour
{
    public GameObject visualObject;
    /// <summary>
    /// Guards DealWithLoot so the pickup is collected at most once per activation.
    /// </summary>
    bool picked;

    [Header("Loot type")]
    public bool scrap = true;
    public bool treat;
    public bool questItem;
    public bool genericItem;

    [Header("Loot properties")]
    public int amount;
    public float timeForPickup;
    /// <summary>
    /// Counts up toward timeForPickup when that is positive, and down below it otherwise.
    /// </summary>
    float timeForPickUpCounter;

    public float minTimeToPick = 0.2f;
    float minTimeToPickCounter;
    bool canPickUp;

    public bool canBeQueuedToPickUp;
    bool queueToPickUp;

    public UIResourceCollect UIFeedback;

    void OnEnable()
    {
        timeForPickUpCounter = 0;
        minTimeToPickCounter = 0;
        picked = false;
        canPickUp = false;
        queueToPickUp = false;

        if (visualObject != null)
        {
            visualObject.SetActive(true);
        }

        // Zero means collectable at once; a negative value leaves canPickUp false, so touches can
        // only queue.
        if(minTimeToPick == 0)
        {
            canPickUp = true;
        }

        // Quest items register with GameController every time they are enabled, including pooled
        // reuse.
        if (questItem)
        {
            if(GameController.instance != null)
            {
                GameController.instance.AddQuestItem();
            }
        }
    }

    public void DealWithLoot(Transform trans = null)
    {
        if(picked)
        {
            return;
        }

        // An early touch is discarded unless queueing is allowed. A queued pickup is replayed from
        // Update with no transform, so its UI feedback gets no end point.
        if(!canPickUp)
        {
            if(canBeQueuedToPickUp)
            {
                queueToPickUp = true;
            }
            return;
        }

        picked = true;

        // The type flags are independent and scrap defaults to true, so an object also marked
        // treat credits both.
        if (scrap)
        {
            StartCoroutine(AddScrap(trans));
        }
        if(treat)
        {
            StartCoroutine(AddTreat(trans));
        }
        if(genericItem)
        {
            StartCoroutine(AddItem(trans));
        }
        if(questItem)
        {
            StartCoroutine(AddQuestItem(trans));
        }
    }

    private void Update()
    {
        // A positive timeForPickup is a lifetime: the object deactivates after that many seconds
        // if it is still uncollected.
        if(timeForPickup > 0)
        {
            timeForPickUpCounter += Time.deltaTime;
            if (timeForPickUpCounter >= timeForPickup)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            // With timeForPickup at zero or below, the counter is already negative after the first
            // frame. Collection is then attempted every frame, so the loot collects itself as soon
            // as canPickUp holds.
            timeForPickUpCounter -= Time.deltaTime;
            if (timeForPickUpCounter <= timeForPickup)
            {
                DealWithLoot();
            }
        }
        if (minTimeToPick > 0)
        {
            minTimeToPickCounter += Time.deltaTime;
            if (minTimeToPickCounter >= minTimeToPick)
            {
                canPickUp = true;
                if(queueToPickUp)
                {
                    DealWithLoot();
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (visualObject != null && !picked && timeForPickup > 0)
        {
            // Remaining lifetime counted in 60 Hz frames; for example, 0.5 s left gives 30. The
            // visual flips whenever that count equals an entry of Global.deathFrameEffect, which
            // makes it blink before despawning.
            int leftFrames = (int)((timeForPickup - timeForPickUpCounter) * 60);
            if (leftFrames < Global.deathFrames)
            {
                for (int i = 0; i < Global.deathFrameEffect.Length; i++)
                {
                    if (leftFrames == Global.deathFrameEffect[i])
                    {
                        visualObject.SetActive(!visualObject.activeInHierarchy);
                        return;
                    }
                }
            }
        }
    }

    public IEnumerator AddScrap(Transform trans)
    {
        // Scrap is credited only after the pause ends, whereas AddTreat and AddItem credit first
        // and wait afterwards.
        while(GeneralGameController.instance.IsPaused())
        {
            yield return new WaitForEndOfFrame();
        }
        
        if (visualObject != null)
        {
            visualObject.SetActive(false);
        }
        if (GameController.instance != null)
        {
            GameController.instance.AddScrap(amount);
        }
        if (UIFeedback != null)
        {
            // The feedback is parented to the GeneralUI transform and flies from the loot's
            // position to the picker's, when a picker was given.
            UIResourceCollect ui = Instantiate(UIFeedback, GeneralUI.instance.transform);
            ui.SetStartPoint(transform.position);
            if (trans != null)
            {
                ui.SetEndPoint(trans.position);
            }
        }
        gameObject.SetActive(false);
    }

    public IEnumerator AddTreat(Transform trans)
    {
        if (GameController.instance != null)
        {
            GameController.instance.AddTreat(amount);
        }
        if (visualObject != null)
        {
            visualObject.SetActive(false);
        }
        while (GeneralGameController.instance.IsPaused())
        {
            yield return new WaitForEndOfFrame();
        }
        if (UIFeedback != null)
        {
            UIResourceCollect ui = Instantiate(UIFeedback, GeneralUI.instance.transform);
            ui.SetStartPoint(transform.position);
            if (trans != null)
            {
                ui.SetEndPoint(trans.position);
            }
        }
        gameObject.SetActive(false);
    }

    public IEnumerator AddItem(Transform trans)
    {
        if (GameController.instance != null)
        {
            GameController.instance.AddItem();
        }
        if (visualObject != null)
        {
            visualObject.SetActive(false);
        }
        while (GeneralGameController.instance.IsPaused())
        {
            yield return new WaitForEndOfFrame();
        }
        if (UIFeedback != null)
        {
            UIResourceCollect ui = Instantiate(UIFeedback, GeneralUI.instance.transform);
            ui.SetStartPoint(transform.position);
            if (trans != null)
            {
                ui.SetEndPoint(trans.position);
            }
        }
        // Generic items are destroyed rather than deactivated; LootController.DropItem
        // instantiates a new copy for every drop instead of pooling.
        Destroy(gameObject);
    }

    public IEnumerator AddQuestItem(Transform trans)
    {
        while (GeneralGameController.instance.IsPaused())
        {
            yield return new WaitForEndOfFrame();
        }

        if (visualObject != null)
        {
            visualObject.SetActive(false);
        }
        if (UIFeedback != null)
        {
            UIResourceCollect ui = Instantiate(UIFeedback, GeneralUI.instance.transform);
            ui.SetStartPoint(transform.position);
            if (trans != null)
            {
                ui.SetEndPoint(trans.position);
            }
        }
        gameObject.SetActive(false);
    }

    public void SetAmout(int amount)
    {
        this.amount = amount;
    }

    /// <summary>
    /// Mirrors the reset in OnEnable, so a pooled instance disabled mid-pickup keeps no picked or
    /// queued state.
    /// </summary>
    private void OnDisable()
    {
        timeForPickUpCounter = 0;
        minTimeToPickCounter = 0;
        picked = false;
        canPickUp = false;
        queueToPickUp = false;
    }
}
