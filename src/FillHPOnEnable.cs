/*
 * Refills the referenced Actor's HP to its MaxHP each time this object is enabled.
 */
using UnityEngine;

public class FillHPOnEnable : MonoBehaviour
{
    public Actor actor;

    void OnEnable()
    {
        actor.HP = actor.MaxHP;
    }
}
