/*
 * Four collision directions; up is value 0 and the default.
 */
using UnityEngine;

public enum SetCollisionDirection
{
    up, down, left, right,
}
