/*
 * Drops loot from an Actor once its HP reaches zero, and optionally when the object is disabled
 * before that. It asks LootController for the configured item, the scrap amount and the treats.
 * Treats are subject to a chance scaled by the scrap-luck upgrade.
 */
using UnityEngine;

public class LootDrop : MonoBehaviour
{
    Actor actor;

    public int scrapAmount;
    [Range(0,1)]
    [Space(10)]
    public float treatChance;
    public int treatAmount;
    [Space(10)]
    public GameObject itemToDrop;

    public bool checkLootOnDisable;
    /// <summary>
    /// Reset on each enable so a pooled actor can drop loot again; cleared after the first drop.
    /// </summary>
    bool check = true;

    // Start is called before the first frame update
    void Start()
    {
        actor = GetComponent<Actor>();
    }

    private void OnEnable()
    {
        check = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (actor.HP <= 0 && check)
        {
            DropLoot();
            check = false;
        }
    }

    void DropLoot()
    {
        if(itemToDrop != null)
        {
            LootController.instance.DropItem(itemToDrop, transform.position);
        }
        if (scrapAmount > 0)
        {
            LootController.instance.DropScrap(scrapAmount, transform.position);
        }
        if(treatAmount > 0)
        {
            // A chance of exactly 1 skips the roll and uses the staggered coroutine drop.
            if(treatChance == 1)
            {
                LootController.instance.DropTreat(treatAmount, transform.position);
            }
            else
            {
                float trueChance = treatChance;
                if(VanUpgradeController.instance != null)
                {
                    // Example: treatChance 0.5 with an upgrade multiplier of 1.2 gives 0.6. A
                    // single roll decides all treatAmount treats, which then spawn in the same
                    // frame.
                    trueChance *= VanUpgradeController.instance.GetUpgrade_ScrapLuck_additionalTreatChance();
                }

                if(UnityEngine.Random.Range(0f, 1f) < trueChance)
                {
                    for(int i=0; i<treatAmount; i++)
                    {
                        LootController.instance.DropTreat(transform.position);
                    }
                }
            }
        }
    }

    private void OnDisable()
    {
        // check is still true only if Update never dropped, so disabling after death does not drop
        // a second time.
        if(checkLootOnDisable && check)
        {
            DropLoot();
        }
    }
}
