/*
 * Only stores one MonoBehaviour reference set in the inspector, with no behaviour of its own.
 */
using UnityEngine;

public class MonoBehaviourReference : MonoBehaviour
{
    public MonoBehaviour referenceTo;
}
