/*
 * On start, sets the assigned actor's HP to 1 and/or stamina to 0.
 */
using UnityEngine;

public class Empty : MonoBehaviour
{
    public Actor actorToEmpty;
    public bool emptyHp;
    public bool emptySp;

    void Start()
    {
        if(emptyHp)
        actorToEmpty.HP = 1;

        if(emptySp)
        actorToEmpty.STA = 0;
    }
}
