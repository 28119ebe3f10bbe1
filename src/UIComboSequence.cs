/*
 * Builds a row of indicators, one per entry in the parent AttackSignatureCheck's sequentialHitbox,
 * and keeps them in step with asc.sequenceIndex. Entries before the index are drawn deactivated
 * and the entry at the index is highlighted. mistakeInSequence marks the current entry. myIndex
 * caches the last index drawn, so a change triggers a redraw. Once the index passes the end while
 * the actor is alive, the sequence restarts at zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIComboSequence : MonoBehaviour
{
    private AttackSignatureCheck asc;
    private Actor actor;

    public UIComboSequenceIndicator comboSequenceIndicator;
    public GameObject sequenceContainer;

    private int myIndex;
    private List<UIComboSequenceIndicator> sequence;

    private void Awake()
    {
        asc = GetComponentInParent<AttackSignatureCheck>();
        actor = GetComponentInParent<Actor>();
    }

    private void OnEnable()
    {
        // sequence is built in Start, which runs after the first OnEnable, so the first enable
        // only resets the indices; later enables redraw from the first entry.
        if (sequence != null)
        {
            for (int i = 0; i < sequence.Count; i++)
            {
                sequence[i].Normal();
            }

            sequence[0].Activate();
        }

        asc.sequenceIndex = 0;
        myIndex = 0;
    }

    private void Start()
    {
        sequence = new List<UIComboSequenceIndicator>();

        if (asc != null)
        {
            for (int i = 0; i < asc.sequentialHitbox.Length; i++)
            {
                UIComboSequenceIndicator newSequence = Instantiate(comboSequenceIndicator, sequenceContainer.transform);
                newSequence.SetSequence(asc.sequentialHitbox[i].hitbox.HitName, asc.sequentialHitbox[i].button);
                sequence.Add(newSequence);
            }
        }
        else
        {
            Debug.Log("Attack Signature Check not attached");
        }

        // Start needs asc and at least one sequential hitbox, because it reads asc.sequenceIndex
        // and sequence[0] unguarded.
        myIndex = asc.sequenceIndex;
        sequence[0].Activate();
    }

    private void Update()
    {
        // At index 0 the view is redrawn every frame, not only when the index changes.
        if (asc.sequenceIndex == 0)
        {
            SetCorrectSequence();
        }

        if (myIndex != asc.sequenceIndex)
        {
            SetCorrectSequence();
        }

        if (asc.mistakeInSequence)
        {
            sequence[myIndex].Mistate();
        }

        // Example: with 3 entries, index 3 means every step was hit. The index returns to 0 and
        // the first entry lights again, unless the actor's HP is 0 or less.
        if(asc.sequenceIndex >= sequence.Count && actor.HP > 0)
        {
            asc.sequenceIndex = 0;
            myIndex = 0;
            sequence[0].Activate();
        }
    }

    private void SetCorrectSequence()
    {
        for (int i = 0; i < sequence.Count; i++)
        {
            sequence[i].Normal();
        }

        if (asc.sequenceIndex != 0)
        {
            for (int j = 0; j < asc.sequenceIndex; j++)
            {
                sequence[j].Deactivate();
            }
        }
        
        // An index at or past the end leaves every entry deactivated and myIndex unchanged until
        // Update resets it.
        if(asc.sequenceIndex < sequence.Count)
        {
            myIndex = asc.sequenceIndex;
            sequence[myIndex].Activate();
        }
    }
}
