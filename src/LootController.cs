/*
 * Spawns scrap, treat and item pickups and launches them with a random, mostly upward impulse.
 * Scrap and treats come from pools of Loot instances parented to this object, reused once
 * inactive; items are instantiated each time. Coroutines spread drops over frames. DropScrap is
 * ignored unless GameController reports the game started and GeneralGameController reports no game
 * over. Update also credits scrapPerSec to GameController once per second of unpaused play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LootController : MonoBehaviour
{
    public static LootController instance;

    public Loot scrap;
    public Loot scrapX10;
    public Loot treat;

    /// <summary>
    /// Pools only grow. An entry is reused while its GameObject is inactive, which Loot causes
    /// after pickup or despawn.
    /// </summary>
    List<Loot> scrapList;
    List<Loot> scrapx10List;
    List<Loot> treatList;

    List<Loot> itemList;

    /// <summary>
    /// Frames between drops: scrap waits half of this (4 frames), treats wait the full 8.
    /// </summary>
    int separationFrames = 8;
    /// <summary>
    /// Scrap carried by one small pickup; a big pickup carries ten times this.
    /// </summary>
    public int scrapBunches = 10;

    int scrapPerSec;

    float timeCounter;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        scrapList = new List<Loot>();
        scrapx10List = new List<Loot>();
        treatList = new List<Loot>();
        StartCoroutine(WaitForGameStart());
    }

    IEnumerator WaitForGameStart()
    {
        // Only polls until the game starts; nothing runs after the loop.
        while(!GameController.instance.gameStarted)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }
    }

    void ShootOut(GameObject gameObject, float force = 1)
    {
        Rigidbody rb = gameObject.GetComponent<Rigidbody>();
        if(rb != null)
        {
            // 0.017453292 is π/180, turning whole degrees into radians. Random.Range with ints
            // excludes the maximum, so the angles are 84–95, 70–109 and 86–93 degrees. Their
            // cosines near zero give small sideways x and z, and a sine near one gives a mostly
            // upward y.
            float rand1 = 0.017453292f * (float)UnityEngine.Random.Range(84, 96);
            float rand2 = 0.017453292f * (float)UnityEngine.Random.Range(70, 110);
            float rand3 = 0.017453292f * (float)UnityEngine.Random.Range(86, 94);

            Vector3 dir = new Vector3(Mathf.Cos(rand1), Mathf.Sin(rand2), Mathf.Cos(rand3));

            // Velocity is cleared so a reused pooled object does not keep momentum from its last
            // flight.
            rb.velocity = Vector3.zero;

            rb.AddForce(dir * UnityEngine.Random.Range(8f, 12f) * force, ForceMode.Impulse);
        }
    }

    public void DropScrap(int amount, Vector3 pos)
    {
        if (GameController.instance != null)
        {
            if (GameController.instance.gameStarted && !GeneralGameController.instance.gameOver)
            {
                StartCoroutine(DropScrapCont(amount, pos));
            }
        }
    }

    public IEnumerator DropScrapCont(int amount, Vector3 pos)
    {
        // The scrap luck upgrade may double the whole amount before it is split.
        if (VanUpgradeController.instance != null && VanUpgradeController.instance.upgrade_scrapLuck >= 1)
        {
            if(UnityEngine.Random.Range(0f, 1f) < VanUpgradeController.instance.GetUpgrade_ScrapLuck_doubleChance())
            {
                amount *= 2;
            }
        }

        // Example with scrapBunches 10 and amount 255: bunchesX10 = 255/100 = 2 and bunches =
        // (255-200)/10 = 5. That gives two pickups of 100 and five of 10; the leftover 5 produces
        // no pickup.
        int bunchesX10 = amount / (scrapBunches * 10);
        int bunches = (amount - (bunchesX10 * scrapBunches * 10)) / scrapBunches;

        for (int i = 0; i < bunchesX10; i++)
        {
            for (int j = 0; j < separationFrames/2; j++)
            {
                yield return new WaitForEndOfFrame();
            }
            DropBigScrapBunch(scrapBunches * 10, pos);
        }
        for (int i = 0; i < bunches; i++)
        {
            for (int j = 0; j < separationFrames / 2; j++)
            {
                yield return new WaitForEndOfFrame();
            }
            DropScrapBunch(scrapBunches, pos);
        }
    }

    public void DropScrapBunch(int amount, Vector3 pos)
    {
        Loot scrap = GetAvailableScrap();
        if (VanUpgradeController.instance != null)
        {
            // The upgrade multiplier is applied to each pickup and rounded, so 10 with a
            // multiplier of 1.3 becomes 13.
            scrap.SetAmout(Mathf.RoundToInt(VanUpgradeController.instance.GetUpgrade_ScrapLuck_additional() * (float)amount));
        }
        else
        {
            scrap.SetAmout(amount);
        }
        scrap.transform.position = pos;
        // Position is set before activation, so OnEnable and physics start at the drop point.
        scrap.gameObject.SetActive(true);
        ShootOut(scrap.gameObject, 1);
    }

    public void DropBigScrapBunch(int amount, Vector3 pos)
    {
        Loot scrap = GetAvailableBigScrap();
        if (VanUpgradeController.instance != null)
        {
            scrap.SetAmout(Mathf.RoundToInt(VanUpgradeController.instance.GetUpgrade_ScrapLuck_additional() * (float)amount));
        }
        else
        {
            scrap.SetAmout(amount);
        }
        scrap.transform.position = pos;
        scrap.gameObject.SetActive(true);
        ShootOut(scrap.gameObject, 1);
    }

    /// <summary>
    /// Scans the whole list and keeps the last inactive entry; a new instance is created only when
    /// none is free.
    /// </summary>
    Loot GetAvailableScrap()
    {
        Loot scrapToReturn = null;

        for (int i = 0; i < scrapList.Count; i++)
        {
            if(!scrapList[i].gameObject.activeInHierarchy)
            {
                scrapToReturn = scrapList[i];
            }
        }
        if(scrapToReturn == null)
        {
            scrapToReturn = CreateScrap();
        }

        return scrapToReturn;
    }

    Loot GetAvailableBigScrap()
    {
        Loot scrapToReturn = null;

        for (int i = 0; i < scrapx10List.Count; i++)
        {
            if (!scrapx10List[i].gameObject.activeInHierarchy)
            {
                scrapToReturn = scrapx10List[i];
            }
        }
        if (scrapToReturn == null)
        {
            scrapToReturn = CreateBigScrap();
        }

        return scrapToReturn;
    }

    Loot CreateScrap()
    {
        Loot scrapCreated = Instantiate(scrap, transform);
        scrapList.Add(scrapCreated);

        return scrapCreated;
    }

    Loot CreateBigScrap()
    {
        Loot scrapCreated = Instantiate(scrapX10, transform);
        scrapx10List.Add(scrapCreated);

        return scrapCreated;
    }

    public void DropTreat(int amount, Vector3 pos)
    {
        StartCoroutine(DropTreatCont(amount, pos));
    }

    public IEnumerator DropTreatCont(int amount, Vector3 pos)
    {
        for (int i = 0; i < amount; i++)
        {
            for (int j = 0; j < separationFrames; j++)
            {
                yield return new WaitForEndOfFrame();
            }
            // Calls the single-treat overload, so every treat carries amount 1.
            DropTreat(pos);
        }
    }

    public void DropTreat(Vector3 pos)
    {
        Loot treat = GetAvailableTreat();
        treat.SetAmout(1);
        treat.transform.position = pos;
        treat.gameObject.SetActive(true);
        ShootOut(treat.gameObject, 1f);
    }

    public void DropItem(GameObject item, Vector3 pos, float force = 1)
    {
        // Items are instantiated without a parent and not pooled; the caller's force scales the
        // impulse (LootSpawner passes 1.3).
        GameObject itemToDrop = Instantiate(item);
        itemToDrop.transform.position = pos;
        itemToDrop.gameObject.SetActive(true);
        ShootOut(itemToDrop, force);
    }

    Loot GetAvailableTreat()
    {
        Loot treatToReturn = null;

        for (int i = 0; i < treatList.Count; i++)
        {
            if (!treatList[i].gameObject.activeInHierarchy)
            {
                treatToReturn = treatList[i];
            }
        }
        if (treatToReturn == null)
        {
            treatToReturn = CreateTreat();
        }

        return treatToReturn;
    }

    Loot CreateTreat()
    {
        Loot treatCreated = Instantiate(treat, transform);
        treatList.Add(treatCreated);

        return treatCreated;
    }

    private void Update()
    {
        // Any of the three pause kinds freezes the per-second income.
        if(GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause())
        {
            return;
        }
        if(GameController.instance != null && GameController.instance.gameStarted)
        {
            if(scrapPerSec > 0)
            {
                timeCounter += Time.deltaTime;
                if(timeCounter >= 1)
                {
                    // Reset to zero rather than reduced by one, so any overshoot past the second
                    // is discarded.
                    timeCounter = 0;
                    GameController.instance.AddScrap(scrapPerSec);
                }
            }
        }
    }
}
