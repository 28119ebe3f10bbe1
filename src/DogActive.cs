/*
 * Inspector-set holder for a single GameObject reference, activeReplace.
 */
using UnityEngine;

public class DogActive : MonoBehaviour
{
    public GameObject activeReplace;
}
