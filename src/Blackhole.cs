/*
 * Holds two Hitbox references set from outside and has no logic of its own.
 */
using UnityEngine;

public class Blackhole : MonoBehaviour
{
    public Hitbox hitbox1;
    public Hitbox hitbox2;

}
