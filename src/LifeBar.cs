using UnityEngine;

/// <summary>
/// Root of a life bar prefab; Actor.Start puts a copy of it under the actor.
/// </summary>
public class LifeBar : MonoBehaviour
{
}
