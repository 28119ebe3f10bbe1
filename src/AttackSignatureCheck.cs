/*
 * Decides whether hits may damage an actor that only takes specific attacks. CheckDamagableAttack
 * accepts any hitbox id from a fixed set, and CheckSequentialAttack accepts ids only in a set
 * order, each within a time limit. Update runs the per-hit timer and, after a wrong or late hit, a
 * short lockout that then restarts the combo. Both checks read id lists built in Start, and
 * matches or finished combos are reported to ObjectiveSystem when one exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Este componente define si el personaje necesita de un ataque específico o combo signatura para ser dañado.
/// Un area de daño puede estar definida por varios ataques distintos (para reutilizar el mismo prefab)
/// </summary>
public class AttackSignatureCheck : MonoBehaviour
{
    public Actor actor;

    [Header("Single target hits")]
    [Tooltip("defines what kind of attacks can damage this actor")]
    public bool hasDamageable;//que solo pueda recibir ataques específicos (o de forma secuencial) para ser dañado

    public Hitbox[] damageableHitboxes;

    [Header("Combo hits")]
    [Tooltip("Defines the sequence of attacks that must be done to damage this actor")]
    public bool hasSequence;
    /// <summary>
    /// Set once the whole combo lands. From then on Update stops running timers until the sequence
    /// restarts or the actor's HP reaches 0.
    /// </summary>
    bool sequenceComplete;
    public bool mustCompleteCombo;
    public float comboCompleteDamageMultiplier = 1f;
    public HitboxSequence[] sequentialHitbox;

    public int sequenceIndex { get; set; }
    List<string> damageableList;
    List<string> sequenceList;
    float sequenceTimer;
    [HideInInspector]
    public bool mistakeInSequence;
    /// <summary>
    /// Lockout length in seconds after a mistake. During the lockout every sequential check fails,
    /// and when it ends the combo restarts from the first hitbox.
    /// </summary>
    float cannotTakeDamageTime = 0.4f;
    float cannotTakeDamageTimeCounter;

    private void Start()
    {
        damageableList = new List<string>();
        sequenceList = new List<string>();

        for (int i = 0; i < damageableHitboxes.Length; i++)
        {
            damageableList.Add(damageableHitboxes[i].hitboxId);
        }
        for (int i = 0; i < sequentialHitbox.Length; i++)
        {
            sequenceList.Add(sequentialHitbox[i].hitbox.hitboxId);
        }
    }
    void OnEnable()
    {
        sequenceIndex = 0;
    }

    void Update()
    {
        if (actor != null)
        {
            // While the actor is defeated, the combo is reset every frame and no timer runs.
            if (actor.HP == 0)
            {
                sequenceIndex = 0;
                sequenceComplete = false;
                return;
            }
        }

        if (hasSequence && !sequenceComplete)
        {
            // sequenceTimer is the time left to land the next hitbox, and running out counts as a
            // mistake.
            if (sequenceTimer > 0)
            {
                sequenceTimer -= Time.deltaTime;
                if (sequenceTimer <= 0)
                {
                    MistakeInSequence();
                }
            }
            if (cannotTakeDamageTimeCounter > 0)
            {
                cannotTakeDamageTimeCounter -= Time.deltaTime;
                if (cannotTakeDamageTimeCounter <= 0)
                {
                    sequenceIndex = 0;
                    mistakeInSequence = false;
                }
            }
        }
    }

    public bool CheckDamagableAttack(string id)
    {
        bool can = false;

        // Linear search by id. The first match reports to ObjectiveSystem and stops, so a
        // duplicated id is reported once per hit.
        for (int i = 0; i < damageableList.Count; i++)
        {
            if (damageableList[i] == id)
            {
                can = true;
                if (ObjectiveSystem.instance != null)
                {
                    ObjectiveSystem.instance.AddSignatureAttack(id);
                }
                break;
            }
        }

        return can;
    }


    public bool CheckSequentialAttack(string id, out bool sequenceFinished)
    {
        if (mistakeInSequence)
        {
            sequenceFinished = false;
            return false;
        }
        bool can = false;
        sequenceFinished = false;
        if (sequenceIndex < sequenceList.Count)
        {
            // With the sequence A, B, C at index 0, a hit A is accepted, the index becomes 1 and
            // the timer loads B's timeToHit. A hit C at that point would be a mistake.
            if (sequenceList[sequenceIndex] == id)
            {
                can = true;
                sequenceIndex++;


                if (sequenceIndex == sequenceList.Count)
                {
                    sequenceFinished = true;
                    sequenceComplete = true;

                    if (ObjectiveSystem.instance != null)
                    {
                        ObjectiveSystem.instance.AddSignatureAttack(id);
                    }
                }
                else
                {
                    sequenceTimer = sequentialHitbox[sequenceIndex].timeToHit;
                }
            }
            else
            {
                MistakeInSequence();
            }
        }
        else
        {
            // A hit arriving after the combo finished is refused and only restarts the sequence,
            // so it does not count as step one.
            sequenceIndex = 0;
            sequenceComplete = false;
        }


        return can;
    }

    private void MistakeInSequence()
    {
        // The index is not reset here. It waits until Update sees the lockout expire.
        cannotTakeDamageTimeCounter = cannotTakeDamageTime;
        mistakeInSequence = true;
        SoundEffectsPool.instance.PlayComboSequenceFail();
    }
}

[System.Serializable]
public class HitboxSequence
{
    public Hitbox hitbox;
    /// <summary>
    /// Seconds allowed to land this hitbox after the previous one was accepted. The first entry's
    /// value is never loaded into the timer.
    /// </summary>
    public float timeToHit;
    public ControllerButtons button;
}
