/*
 * Runs UpdateMe and FixedUpdateMe on registered characters, dropping destroyed or inactive ones. A
 * character that is active but not initiated stays listed without updates.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackerCharacterBehaviour : MonoBehaviour
{
    public static TrackerCharacterBehaviour instance;

    public List<ActorCharacterBehaviour> characters;

    private void Awake()
    {
        instance = this;
        characters = new List<ActorCharacterBehaviour>();
    }

    /// <summary>
    /// There is no membership check here, so adding a character twice puts it in the list twice and
    /// it is updated once per entry.
    /// </summary>
    public void AddCharacter(ActorCharacterBehaviour characterBehaviour)
    {
        characters.Add(characterBehaviour);
    }

    private void Update()
    {
        // The loop runs backwards so that RemoveAt does not shift entries the loop has yet to
        // visit.
        for (int i = characters.Count - 1; i >= 0; i--)
        {
            if (characters[i] != null)
            {
                if (characters[i].gameObject.activeInHierarchy)
                {
                    if (characters[i].initiated)
                    {
                        characters[i].UpdateMe();
                    }
                }
                else
                {
                    characters.RemoveAt(i);
                }
            }
            else
            {
                characters.RemoveAt(i);
            }
        }
    }

    private void FixedUpdate()
    {
        for (int i = characters.Count - 1; i >= 0; i--)
        {
            if (characters[i] != null)
            {
                if (characters[i].gameObject.activeInHierarchy)
                {
                    if (characters[i].initiated)
                    {
                        characters[i].FixedUpdateMe();
                    }
                }
                else
                {
                    characters.RemoveAt(i);
                }
            }
            else
            {
                characters.RemoveAt(i);
            }
        }
    }
}
