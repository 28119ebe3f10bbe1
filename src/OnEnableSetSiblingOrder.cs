/*
 * On enable, reorders this transform among its siblings. The steps run in order, so setAsLast
 * overrides both setAsFirst and an explicit index.
 */
using UnityEngine;

public class OnEnableSetSiblingOrder : MonoBehaviour
{
    /// <summary>
    /// -1 means no explicit index is applied.
    /// </summary>
    public int siblingIndex = -1;
    public bool setAsFirst;
    public bool setAsLast;

    void OnEnable()
    {
        if (siblingIndex != -1)
            transform.SetSiblingIndex(siblingIndex);
        if (setAsFirst)
            transform.SetAsFirstSibling();
        if (setAsLast)
            transform.SetAsLastSibling();
    }
}
