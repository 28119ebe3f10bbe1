/*
 * Pairs a hall-of-fame list entry with the detail panel it shows. It is serializable so the array
 * can be filled in the Unity inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HallOfFamer
{
    public FameListed listObject;
    public GameObject detailsObject;
}
