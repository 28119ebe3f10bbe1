/*
 * Forces an immediate layout rebuild of this RectTransform once every four Update calls, starting
 * with the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILayoutEnforcer : MonoBehaviour
{
    private bool check;
    bool check2;

    private RectTransform rectTransform;
    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }
    private void Update()
    {
        // Two toggles: check lets every other frame through, and check2 halves that again.
        check = !check;
        if (check)
        {
            check2 = !check2;
            if (!check2)
            {
                return;
            }
        }
        else
        {
            return;
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
    }
}
