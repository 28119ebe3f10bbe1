// Stand-in for UnityEngine.UI.CanvasScaler (the Unity engine is not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        /// <summary>The resolution the UI was laid out for (Unity's default is 800 x 600).</summary>
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}
