/*
 * Keeps one health bar per boss on screen. AddBoss instantiates a BossUIContainer under container
 * and stores it by the boss object's name, and ChangeHPBoss later finds that bar by the same name
 * and passes it the boss's current HP, ignoring names it never stored.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossUI : MonoBehaviour
{
    public static BossUI instance;

    public BossUIContainer bossUIContainer;
    public GameObject container;

    public Dictionary<string, BossUIContainer> bosses;

    private void Awake()
    {
        instance = this;
        bosses = new Dictionary<string, BossUIContainer>();
    }

    public void AddBoss(Actor boss)
    {
        BossUIContainer b = Instantiate(bossUIContainer, container.transform);
        b.SetName(boss.gameObject.name);
        b.SetMaxHP(boss.MaxHP);
        b.SetHP(boss.MaxHP);
        b.transform.localScale = Vector3.one;
        // Two bosses with the same name throw here.
        bosses.Add(boss.gameObject.name, b);
    }

    public void ChangeHPBoss(Actor boss)
    {
        if (bosses.ContainsKey(boss.gameObject.name))
        {
            bosses[boss.gameObject.name].SetHP(boss.HP);
        }
    }
}
