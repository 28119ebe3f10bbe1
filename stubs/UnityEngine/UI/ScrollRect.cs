// Stand-in for UnityEngine.UI.ScrollRect (the Unity engine is not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>The game only uses it as an object to hold (its transform and RectTransform);
    /// the scrolling itself is done by the game moving the content.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
    }
}
