using UnityEngine;

/// <summary>
/// Drops scrap each time HP falls another HpDifferencePerDrop below max. With MaxHP 100 and a step
/// of 25, drops happen at 75, 50, 25 and 0.
/// </summary>
public class LootDropHpThreshold : MonoBehaviour
{
    public float HpDifferencePerDrop;
    public int scrapPerDrop;

    public Actor actor;

    private float nextHpThreshold;

    private void Start()
    {
        if(actor == null)
        {
            actor = GetComponent<Actor>();
        }

        nextHpThreshold = actor.MaxHP - HpDifferencePerDrop;
    }

    private void Update()
    {
        /*
        if we have reached next HP drop
        AND that drop is not below zero HP
        */
        if (actor.HP <= nextHpThreshold && nextHpThreshold >= 0)
        {
            //set threshold again and drop loot
            nextHpThreshold = nextHpThreshold - HpDifferencePerDrop;
            LootController.instance.DropScrap(scrapPerDrop, transform.position);
        }
    }
}
