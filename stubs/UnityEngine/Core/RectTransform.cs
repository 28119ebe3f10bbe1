// Stand-in for UnityEngine.RectTransform (the Unity engine is not available here).
namespace UnityEngine
{
    /// <summary>
    /// The Transform of a UI object. Plainly: anchoredPosition is the local position's x and y
    /// (as when the anchors sit on the parent's pivot); the rect's size is sizeDelta plus the
    /// parent's size times the anchor spread. AddComponent&lt;RectTransform&gt;() turns a
    /// GameObject's Transform into one, keeping its place in the hierarchy.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPositionField.x, localPositionField.y);
            set => localPositionField = new Vector3(value.x, value.y, localPositionField.z);
        }

        public Rect rect
        {
            get
            {
                Vector2 parentSize = parentField is RectTransform p ? p.rect.size : Vector2.zero;
                float width = sizeDelta.x + parentSize.x * (anchorMax.x - anchorMin.x);
                float height = sizeDelta.y + parentSize.y * (anchorMax.y - anchorMin.y);
                return new Rect(-pivot.x * width, -pivot.y * height, width, height);
            }
        }

        internal void CopyRectFrom(RectTransform other)
        {
            anchorMin = other.anchorMin;
            anchorMax = other.anchorMax;
            pivot = other.pivot;
            sizeDelta = other.sizeDelta;
        }
    }
}
