/*
 * Each ConstantPassive call heals every same-faction, non-trap tower standing within healArea of
 * the actor's grid cell. The call first drops towers that are null or no longer in range.
 * GetTowersInArea then links any new ones through AddLinkedTower, and only after that is healing
 * applied, so linkedTowers, linkedHealing and linkedBeams match the current area when HP is added.
 * Each linked tower borrows one repair effect and, when a healBeam prefab is assigned, one beam;
 * both come from small pools and go back when the link ends. Healing also feeds an achievement
 * counter until that achievement is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class Passive_TurretHealConstantBeam : MonoBehaviour, IDogPassive
{
    /// <summary>
    /// Shape of the cells searched and kept. GetTowersInArea and TowerInRange must agree on it;
    /// none links nothing and unlinks every tower.
    /// </summary>
    public ConstructionGrid.EnergyGridTypes healArea = ConstructionGrid.EnergyGridTypes.threeByThree;

    /// <summary>
    /// Scales regenUsed for every tower healed in a call; see ConstantPassive for a worked amount.
    /// </summary>
    public float healMultiplier;

    Actor actor;
    ActorCharacterBehaviour characterBehaviour;

    public LineRendererLightningOnPoints healBeam;
    /// <summary>
    /// Pool of unused beams; a beam sits either here or in linkedBeams, never in both.
    /// </summary>
    List<LineRendererLightningOnPoints> healBeams = new List<LineRendererLightningOnPoints>();

    public GameObject healTurretEffect;
    /// <summary>
    /// Pool of idle repair effects, handed out by GetAvailableRepairEffect and refilled whenever a
    /// link is dropped.
    /// </summary>
    List<GameObject> repairEffects = new List<GameObject>();

    /// <summary>
    /// Heal rate used when UsePlayerRegen is false; when it is true the rate comes from the actor's
    /// HP5 instead.
    /// </summary>
    public float HealPerSecond;
    public bool UsePlayerRegen;

    /// <summary>
    /// Every tower in linkedTowers has an entry in linkedHealing, which ConstantPassive indexes
    /// directly. linkedBeams has entries only when healBeam is set, so it is read through
    /// TryGetValue.
    /// </summary>
    List<Actor> linkedTowers = new List<Actor>();
    Dictionary<Actor, LineRendererLightningOnPoints> linkedBeams = new Dictionary<Actor, LineRendererLightningOnPoints>();
    Dictionary<Actor, GameObject> linkedHealing = new Dictionary<Actor, GameObject>();

    DogPassiveHandler dph;

    bool active;
    float deactivateTimeCounter;

    /// <summary>
    /// Read once in Construct. While it is false, healing is summed in regen1Count and reported as
    /// achievement progress.
    /// </summary>
    bool achievementUnlocked;
    float regenUsed;
    float regen1Count;
    bool healedThisFrame;

    void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        // With no achievements database, achievementUnlocked stays false; healing is still
        // counted, but ConstantPassive skips the report step.
        if (AchievementsDatabase.instance != null)
        {
            achievementUnlocked = AchievementsDatabase.instance.IsAchievementUnlocked("achieve_dogs_newfoundler");
        }
    }

    LineRendererLightningOnPoints GetAvailableBeam()
    {
        LineRendererLightningOnPoints beam = null;
        // Takes the first pooled beam whose GameObject is inactive and removes it from the pool,
        // so one beam cannot be handed to two towers. Breaking right after RemoveAt keeps the
        // index valid.
        for (int i = 0; i < healBeams.Count; i++)
        {
            if (!healBeams[i].gameObject.activeInHierarchy)
            {
                beam = healBeams[i];

                healBeams.RemoveAt(i);

                break;
            }
        }

        // If the pool is empty or holds only active beams, a new copy of the prefab is made and
        // parented under EffectsPool. It joins the pool only when ReturnBeam gives it back.
        if (beam == null)
        {
            LineRendererLightningOnPoints newLightning = Instantiate(healBeam);
            newLightning.transform.SetParent(EffectsPool.instance.transform);

            beam = newLightning;
        }



        return beam;
    }
    /// <summary>
    /// Turns off the tower's beam, if it has one, and puts it back in the pool.
    /// </summary>
    void ReturnBeam(Actor tower)
    {
        LineRendererLightningOnPoints beam;
        if (linkedBeams.TryGetValue(tower, out beam))
        {
            beam.gameObject.SetActive(false);
            // The beam is pooled only after being switched off, because GetAvailableBeam reuses
            // only beams that are inactive in the hierarchy.
            healBeams.Add(beam);
            linkedBeams.Remove(tower);
        }
    }

    /// <summary>
    /// Works like GetAvailableBeam: it reuses the first inactive effect in repairEffects, or
    /// instantiates healTurretEffect under EffectsPool when none is idle.
    /// </summary>
    GameObject GetAvailableRepairEffect()
    {
        GameObject ef = null;
        for (int i = 0; i < repairEffects.Count; i++)
        {
            if (!repairEffects[i].activeInHierarchy)
            {
                ef = repairEffects[i];

                repairEffects.RemoveAt(i);

                break;
            }
        }

        if (ef == null)
        {
            GameObject newG = Instantiate(healTurretEffect);
            newG.transform.SetParent(EffectsPool.instance.transform);
            ef = newG;
        }

        return ef;
    }

    public void OneTimePassive()
    {
    }

    public void ConditionalPassive()
    {
    }

    public void ConstantPassive()
    {
        // Without a construction grid nothing happens, so links made earlier stay in place until a
        // grid exists again.
        if (ConstructionGrid.instance != null)
        {
            // With UsePlayerRegen the rate is a fifth of actor.HP5: HP5 = 10 gives regenUsed = 2.
            if (UsePlayerRegen)
            {
                regenUsed = actor.HP5 * 0.2f;
            }
            else
            {
                regenUsed = HealPerSecond;
            }

            // Walks backwards because RemoveAt shifts later entries. For each dropped tower, the
            // repair effect is switched off and pooled, the beam is returned, and the dictionary
            // entry is removed before the list entry.
            for (int i = linkedTowers.Count - 1; i >= 0; i--)
            {
                if (linkedTowers[i] != null)
                {
                    if (!TowerInRange(actor.gridCoords, linkedTowers[i].gridCoords))
                    {
                        linkedHealing[linkedTowers[i]].SetActive(false);
                        repairEffects.Add(linkedHealing[linkedTowers[i]]);

                        ReturnBeam(linkedTowers[i]);

                        linkedHealing.Remove(linkedTowers[i]);

                        linkedTowers.RemoveAt(i);

                    }
                }
                else
                {
                    // A tower that compares equal to null, as a destroyed Unity object does, gets
                    // the same cleanup.
                    linkedHealing[linkedTowers[i]].SetActive(false);
                    repairEffects.Add(linkedHealing[linkedTowers[i]]);

                    ReturnBeam(linkedTowers[i]);

                    linkedHealing.Remove(linkedTowers[i]);

                    linkedTowers.RemoveAt(i);

                }
            }

            // Runs after pruning and before healing, so towers that just entered the area are
            // healed in this same call. AddLinkedTower skips towers that are already linked.
            GetTowersInArea();

            healedThisFrame = false;
            // Loops forward without null checks and relies on the pruning above. Dead towers get
            // no healing, and their effect is left as it was.
            for (int i = 0; i < linkedTowers.Count; i++)
            {
                if (!linkedTowers[i].state_dead)
                {
                    // Example: regenUsed 2, healMultiplier 1.5 and a 0.02 s frame give 2 × 1.5 ×
                    // 0.02 = 0.06 HP per tower per call.
                    float amount = regenUsed * healMultiplier * Time.deltaTime;

                    // The repair effect shows only while AddHP returns true and is hidden
                    // otherwise.
                    if (linkedTowers[i].AddHP(amount))
                    {
                        healedThisFrame = true;

                        linkedHealing[linkedTowers[i]].SetActive(true);
                        if (!achievementUnlocked)
                        {
                            // Sums healing across all towers. Once the total reaches 1 it resets
                            // to 0 and adds one progress step, discarding the excess: at 0.06 per
                            // call, the 17th call reaches 1.02, reports a step and drops the 0.02.
                            regen1Count += amount;
                            if (regen1Count >= 1)
                            {
                                regen1Count = 0;

                                if (AchievementsDatabase.instance != null)
                                {
                                    AchievementsDatabase.instance.AddAchievementProgress("achieve_dogs_newfoundler", 1);
                                }
                            }
                        }
                    }
                    else
                    {
                        linkedHealing[linkedTowers[i]].SetActive(false);
                    }
                }


            }

            // Reflects only whether some tower was healed in this call; ClearPassive checks it.
            active = healedThisFrame;

        }
    }

    void GetTowersInArea()
    {
        if (ConstructionGrid.instance == null) return;
        // Cell coordinates are truncated to ints. For an actor at (4, 2), threeByThree checks x 3
        // to 5 and y 1 to 3 (9 cells); cross checks (4, 3), (3, 2), (4, 2), (5, 2) and (4, 1);
        // fiveByFive checks 25 cells; square checks only (4, 2).
        switch (healArea)
        {
            case ConstructionGrid.EnergyGridTypes.none:
                break;
            case ConstructionGrid.EnergyGridTypes.square:
                AddLinkedTower(ConstructionGrid.instance.GetTowerActorInGrid(actor.gridCoords));
                break;
            case ConstructionGrid.EnergyGridTypes.cross:

                AddLinkedTower(ConstructionGrid.instance.GetTowerActorInGrid(new Vector2(actor.gridCoords.x, actor.gridCoords.y + 1)));
                for (int x = (int)(actor.gridCoords.x) - 1; x <= (int)(actor.gridCoords.x) + 1; x++)
                {
                    AddLinkedTower(ConstructionGrid.instance.GetTowerActorInGrid(new Vector2(x, actor.gridCoords.y)));
                }
                AddLinkedTower(ConstructionGrid.instance.GetTowerActorInGrid(new Vector2(actor.gridCoords.x, actor.gridCoords.y - 1)));

                break;
            case ConstructionGrid.EnergyGridTypes.threeByThree:
                for (int x = (int)(actor.gridCoords.x) - 1; x <= (int)(actor.gridCoords.x) + 1; x++)
                {
                    for (int y = (int)(actor.gridCoords.y) - 1; y <= (int)(actor.gridCoords.y) + 1; y++)
                    {
                        AddLinkedTower(ConstructionGrid.instance.GetTowerActorInGrid(new Vector2(x, y)));
                    }
                }
                break;
            case ConstructionGrid.EnergyGridTypes.fiveByFive:
                for (int x = (int)(actor.gridCoords.x) - 2; x <= (int)(actor.gridCoords.x) + 2; x++)
                {
                    for (int y = (int)(actor.gridCoords.y) - 2; y <= (int)(actor.gridCoords.y) + 2; y++)
                    {
                        AddLinkedTower(ConstructionGrid.instance.GetTowerActorInGrid(new Vector2(x, y)));
                    }
                }
                break;

        }
    }
    /// <summary>
    /// Links a tower only if it is not null, not already linked, not marked as a trap, and of the
    /// actor's faction. Towers without an ActorTowerBehaviour count as non-traps.
    /// </summary>
    void AddLinkedTower(Actor tower)
    {
        if (tower != null && !linkedTowers.Contains(tower))
        {
            ActorTowerBehaviour atb = tower.GetComponent<ActorTowerBehaviour>();
            if (atb == null || !atb.trap)
            {
                if (tower.faction == actor.faction)
                {
                    linkedTowers.Add(tower);

                    // The beam runs from the actor to the tower. Its points are calculated once
                    // here, before the beam and its line renderer object are switched on.
                    if (healBeam != null)
                    {
                        LineRendererLightningOnPoints beam = GetAvailableBeam();

                        beam.startTransform = actor.transform;
                        beam.endTransform = tower.transform;

                        beam.CalculatePoints();
                        beam.gameObject.SetActive(true);
                        beam.lineRenderer.gameObject.SetActive(true);

                        linkedBeams.Add(tower, beam);
                    }

                    // A repair effect is always taken, unlike the beam, so healTurretEffect must
                    // be assigned. It is placed at the tower and left in its current active state;
                    // ConstantPassive switches it on or off.
                    GameObject newEf = GetAvailableRepairEffect();
                    newEf.transform.position = tower.transform.position;

                    linkedHealing.Add(tower, newEf);
                }
            }

        }
    }

    /// <summary>
    /// Must accept the same cells GetTowersInArea searches, or towers would be unlinked and
    /// relinked on every call. It compares against myCoords without truncation, so the two agree
    /// when gridCoords hold whole numbers.
    /// </summary>
    bool TowerInRange(Vector2 myCoords, Vector2 towerCoords)
    {
        bool linked = false;
        // Any healArea without a case here, none included, returns false, so every linked tower is
        // dropped.
        switch (healArea)
        {
            case ConstructionGrid.EnergyGridTypes.square:
                if (towerCoords == myCoords)
                {
                    linked = true;
                }
                break;
            case ConstructionGrid.EnergyGridTypes.cross:

                if (towerCoords == myCoords + Vector2.up)
                {
                    linked = true;
                }
                else
                {
                    for (int x = -1; x <= 1; x++)
                    {
                        if (towerCoords == myCoords + new Vector2(x, 0))
                        {
                            linked = true;
                            break;
                        }
                        if (linked) break;
                    }
                    if (towerCoords == myCoords + Vector2.down)
                    {
                        linked = true;
                    }
                }


                break;
            case ConstructionGrid.EnergyGridTypes.threeByThree:
                for (int x = -1; x <= 1; x++)
                {
                    for (int y = -1; y <= 1; y++)
                    {
                        if (towerCoords == myCoords + new Vector2(x, y))
                        {
                            linked = true;
                            break;
                        }
                    }
                    if (linked) break;
                }
                break;
            case ConstructionGrid.EnergyGridTypes.fiveByFive:
                for (int x = -2; x <= 2; x++)
                {
                    for (int y = -2; y <= 2; y++)
                    {
                        if (towerCoords == myCoords + new Vector2(x, y))
                        {
                            linked = true;
                            break;
                        }
                    }
                    if (linked) break;
                }
                break;

        }

        return linked;
    }

    /// <summary>
    /// Counts deactivateTimeCounter down by deltaTime and clears active once it reaches zero. While
    /// the counter is zero or below, nothing changes.
    /// </summary>
    public void PostConstantPassive(float deltaTime)
    {
        if (deactivateTimeCounter > 0)
        {
            deactivateTimeCounter -= deltaTime;
            if (deactivateTimeCounter <= 0)
            {
                active = false;
            }
        }


    }

    public void ConstantFixedPassive()
    {
    }

    public void PostConstantFixedPassive()
    {
    }

    public void ConstantLatePassive()
    {
    }

    public void PostConstantLatePassive()
    {
    }

    public void AtBuild(TowerDefTowerDatabase.Towers towerId)
    {
    }

    public void EnterRow()
    {
    }

    public void ExitRow()
    {
    }

    public void AtHP5()
    {
    }

    public void AtSP1()
    {
    }

    public void AtTakeDamage(float dmg, AttackProperties attackProperties)
    {
    }

    public void PreModifySkill_1(Attack attack)
    {
    }

    public void PreModifySkill_2(Attack attack)
    {
    }

    public void PreModifySkill_3(Attack attack)
    {
    }

    public void PreModifySkill_4(Attack attack)
    {
    }

    public void PreModifySkill_4Stance(Counter counter)
    {
    }

    public void ModifySkill_1(Attack attack)
    {
    }

    public void ModifySkill_2(Attack attack)
    {
    }
    public void ModifySkill_3(Attack attack)
    {
    }

    public void ModifySkill_4(Attack attack)
    {
    }

    public void ModifySkill_4Stance(Counter counter)
    {
    }

    public void ModifyBasicAttack(Attack attack)
    {
    }

    public void ModifyBlock()
    {
    }

    public void ModifyThrow()
    {
    }

    public bool IsActive()
    {
        return active;
    }

    /// <summary>
    /// Releases links only when active is true, that is, when the last ConstantPassive healed
    /// something; otherwise the towers, beams and effects stay linked. Towers that compare equal to
    /// null are skipped here and left for the pruning in ConstantPassive.
    /// </summary>
    public void ClearPassive()
    {
        if (active)
        {
            for (int i = linkedTowers.Count - 1; i >= 0; i--)
            {
                if (linkedTowers[i] != null)
                {
                    linkedHealing[linkedTowers[i]].SetActive(false);
                    repairEffects.Add(linkedHealing[linkedTowers[i]]);

                    ReturnBeam(linkedTowers[i]);

                    linkedHealing.Remove(linkedTowers[i]);

                    linkedTowers.RemoveAt(i);

                }
            }
        }

    }
}
