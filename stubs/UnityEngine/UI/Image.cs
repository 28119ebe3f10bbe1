// Stand-in for UnityEngine.UI.Image (the Unity engine is not available here).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>How much of a filled image shows, 0 to 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
        }

        /// <summary>Sizes the rect to the sprite's size: its pixels, scaled by the canvas's
        /// 100 reference pixels per unit over the sprite's pixels per unit.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite == null) return;
            float scale = m_Sprite.pixelsPerUnit > 0f ? 100f / m_Sprite.pixelsPerUnit : 1f;
            Rect r = m_Sprite.rect;
            rectTransform.sizeDelta = new Vector2(r.width * scale, r.height * scale);
        }
    }
}
