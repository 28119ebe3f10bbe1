/*
 * Holds the label that ObjectiveUI fills for each objective or message popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveModal : MonoBehaviour
{
    public Text txt_objective;
}
